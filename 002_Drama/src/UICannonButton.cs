/*
 * A selectable cannon button that tracks a bullet count and reload progress. Awake adds the fire
 * clip as a blended one-shot layer and caches the child UIButtons. Init sets the index and
 * starting count. Use plays the fire effects and spends a bullet, AddBulletNum adds bullets one at
 * a time, and an outside caller drives SetReloadSecRatio with the remaining reload fraction.
 * Clicks do nothing here, because firing is done by touch elsewhere.
 */
using UnityEngine;
using System.Collections;

public class UICannonButton : UISelectButton
{
	public const string ICON_ASSET_BUNDLE = "UI/Battle/Cannons/";		//キャノンのアイコンアッセットバンドル

	public UISprite reloadTimer;
	public UILabel labelBulletNum;
	public AnimationClip animFire;
	public ParticleSystem effFire;
	public UIWidget reloadingEffect;
	public Color m_disableColor;
	public GameObject m_selected_obj;

	/// <summary>
	/// Set only when animFire is assigned; Use touches it only under the same check.
	/// </summary>
	AnimationState animFireState;

	public bool IsReloading { get; private set; }
	public int BulletNum { get; private set; }
	public int Index { get; private set; }
	private enum ANIM_NAME
	{
		RELOAD,
		SHOOT,
		RELOAD_STAY,
	};
	/// <summary>
	/// Indexed by ANIM_NAME, so its order must match the enum's.
	/// </summary>
	private static string[] anim_name = new string[]
	{
		"BattleCannonReload",
		"BattleCannonShoot",
		"BattleCannonReloadStay",
	};

	protected override void Awake()
	{
		base.Awake();
		if(effFire != null)
		{
			effFire.playOnAwake = false;
		}
		if(animFire != null)
		{
			anim.AddClip(animFire, animFire.name);
			animFireState             = anim[animFire.name];
			// Layer 10 with Blend and Once lets the fire clip play a single time on top of other
			// clips without replacing them.
			animFireState.layer       = 10;
			animFireState.blendMode   = AnimationBlendMode.Blend;
			animFireState.wrapMode    = WrapMode.Once;
		}
		if (reloadingEffect != null)
		{
			reloadingEffect.gameObject.SetActive(false);
		}
		reloadTimer.enabled       = false;
		// SetDisable uses this cached list.
		buttons = GetComponentsInChildren<UIButton>();
		BulletNum = 0;
	}

	public void Load(int id, string icon_name)
	{

	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

	public void Init(int index, int num)
	{
		Index     = index;
		BulletNum = num;
		m_selected_obj.SetActive(false);
		if (labelBulletNum != null)
		{
			labelBulletNum.text = BulletNum.ToString();
		}
	}

	protected override void SetActive(bool sw)
	{
		base.SetActive(sw);
	}

	public void AddBulletNum(int add)
	{
		StartCoroutine(BulletAddAnim(add));
	}

	IEnumerator BulletAddAnim(int num)
	{
		// Adds one bullet every 0.2 seconds, each with the reload clip and a sound. Adding 3
		// updates the count at 0, 0.2 and 0.4 seconds; a count of zero or less adds nothing.
		for (int i = 0; i < num; i++)
		{
			anim.Play(anim_name[(int)ANIM_NAME.RELOAD]);
			BulletNum += 1;
			if (labelBulletNum != null)
			{
				labelBulletNum.text = BulletNum.ToString();
			}
			SeManager.PlaySE("BTL_42");
			yield return new WaitForSeconds(0.2f);
		}
	}

	public void Use()
	{
		IsActive  = false;
		IsSelected= false;
		IsReloading   = true;
		if(effFire != null)
		{
			effFire.Play(true);
		}
		if(animFire != null)
		{
			animFireState.normalizedTime = 0.0f;
			animFireState.enabled        = true;
			animFireState.weight         = 1.0f;
		}
		// Spending the last bullet leaves the button inactive and not reloading. For example, 1
		// becomes 0.
		BulletNum-= 1;
		if (BulletNum <= 0)
		{
			BulletNum = 0;
			IsReloading   = false;
			IsSelected    = false;
			IsActive      = false;
		}
		if (labelBulletNum != null)
		{
			labelBulletNum.text = BulletNum.ToString();
		}
	}

	public void SetReloadSecRatio(float ratio)
	{
		// An empty cannon ignores reload progress.
		if(BulletNum<=0) return;

		// The input is the remaining fraction: 0.25 gives a fill of 0.75, and the reload completes
		// once the input reaches 0 or below.
		ratio               = 1.0f - ratio;
		reloadTimer.fillAmount = ratio;

		//1.0fがすべて溜まった状態
		if(ratio >= 1.0f)
		{
			// The reload clip and white colour are applied only on the change from reloading to
			// ready.
			if (IsReloading)
			{
				if (anim.GetClip(anim_name[(int)ANIM_NAME.RELOAD]))
				{
					anim.Stop();
					anim.Play(anim_name[(int)ANIM_NAME.RELOAD]);
				}

				sprite.color = Color.white;
			}
			IsReloading       = false;
			IsActive          = true;
			reloadTimer.enabled   = false;
			if (reloadingEffect != null && reloadingEffect.gameObject.activeSelf)
			{
				reloadingEffect.gameObject.SetActive(false);
			}
		}
		//まだリロード中
		else
		{
			IsReloading       = true;
			IsActive          = false;
			reloadTimer.enabled   = true;
			sprite.color      = m_disableColor;
			if (reloadingEffect != null && !reloadingEffect.gameObject.activeSelf)
			{
				reloadingEffect.gameObject.SetActive(true);
				BtlUI.PlayTween(reloadingEffect.gameObject);
			}

			// The stay clip starts only if no other animation is playing.
			if (!anim.isPlaying)
			{
				AnimationClip clip = anim.GetClip(anim_name[(int)ANIM_NAME.RELOAD_STAY]);
				if (clip != null)
				{
					anim[anim_name[(int)ANIM_NAME.RELOAD_STAY]].time = 0.0f;
					anim.Play(anim_name[(int)ANIM_NAME.RELOAD_STAY]);
				}
			}
		}
	}

	override protected void OnClick()
	{
		//大砲はタッチ判定で撃つようにした
	}

	public void ReloadOff()
	{
		IsReloading       = false;
		IsActive          = false;
		reloadTimer.enabled   = false;
		if (reloadingEffect != null && reloadingEffect.gameObject.activeSelf)
		{
			reloadingEffect.gameObject.SetActive(false);
		}
	}

	UIButton[] buttons;
	public void SetDisable()
	{
		// Each child button not yet disabled is disabled, and the bullet label takes that button's
		// disabled colour.
		for(int i = 0 ; i < buttons.Length ; i++)
		{
			if(buttons[i].state != UIButtonColor.State.Disabled)
			{
				buttons[i].SetState(UIButtonColor.State.Disabled, true);
				labelBulletNum.color = buttons[i].disabledColor;
			}
		}
	}
}
