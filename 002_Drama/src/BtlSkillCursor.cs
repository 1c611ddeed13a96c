using UnityEngine;

/// <summary>
/// Cursor over a hero whose skill is ready (BtlSkillCursorManager's pool): it follows its hero,
/// grows when focused and fades when another hero is focused. A tap on it (its collider) taps the
/// hero.
/// </summary>
public class BtlSkillCursor : MonoBehaviour
{
	private const float HEIGHT = 10f;

	public CharaHero m_owner;
	public UISprite m_sprite;
	public Vector3 m_base_scale = Vector3.one;

	private float m_scale = 1f;
	private bool m_use = true;

	public void Init()
	{
		m_scale = 1f;
		m_use = true;
		Apply();
	}

	public void Set(CharaHero owner)
	{
		m_owner = owner;
		Init();
		gameObject.SetActive(true);
		Exec();
	}

	public void Exec()
	{
		if (m_owner == null || !m_owner.IsLive())
		{
			Reset();
			return;
		}
		transform.position = m_owner.GetPosition() + Vector3.up * HEIGHT;
	}

	public void LateExec()
	{
		if (Camera.main != null)
		{
			transform.rotation = BtlFunc.CalcBillboard();
		}
	}

	public void Reset()
	{
		m_owner = null;
		gameObject.SetActive(false);
	}

	public void SetScale(float scale)
	{
		m_scale = scale;
		Apply();
	}

	public void SetUse(bool flag)
	{
		m_use = flag;
		Apply();
	}

	private void Apply()
	{
		transform.localScale = m_base_scale * m_scale;
		if (m_sprite != null)
		{
			m_sprite.alpha = m_use ? 1f : 0.3f;
		}
	}
}
