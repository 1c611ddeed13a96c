/*
 * Shows a level-up text popup that follows an object in the world and removes itself when its
 * animation stops. Create loads the prefab, puts it under the main UI layer and calls Setup, which
 * gives the label and its shadow the same text and places the popup at once. Each frame MovePos
 * projects the target through the main camera to screen space and back through the UI camera, then
 * adds the offset. The popup destroys itself once the animation stops playing, or when Camera.main
 * is missing.
 */
using UnityEngine;

/// <summary>
/// Simのレベルアップアニメーション
/// </summary>
public class SimLevelUpAnimation : MonoBehaviour
{
	#region SerializeField
	[SerializeField] private UILabel m_text;
	[SerializeField] private UILabel m_text_shadow;
	#endregion

	#region  private member
	private GameObject m_target_obj;
	private Vector3 m_offset;
	#endregion

	#region public method
	void Update()
	{
		MovePos();

		// The popup is moved first and then checked, so it is destroyed on the first frame its
		// legacy animation is no longer playing.
		if(animation.isPlaying == false)
		{
			Destroy(gameObject);
			return;
		}
	}

	/// <summary>
	/// オブジェクト生成
	/// </summary>
	public static void Create(GameObject target, Vector3 offset)
	{
		const string PATH = "Assets/Resources/Prefabs/Interfaces/Sim/landmark_levelup_anim.prefab";
		GameObject src = ResourceLoader.Load(PATH) as GameObject;

		//インスタンス生成
		GameObject obj = Instantiate(src) as GameObject;

		//親子付け
		Transform node = UIManager.GetLayerTransform(PANEL_TYPE.UI_MAIN);
		// Setting parent keeps the world scale, so localScale is reset to one afterwards to make
		// the popup take the UI layer's scale.
		obj.transform.parent = node;
		obj.transform.localScale = Vector3.one;

		SimLevelUpAnimation script = obj.GetComponent<SimLevelUpAnimation>();
		// Without a caller text, the localized upgrade-complete string is shown.
		script.Setup(target, offset, Localization.Get("SIM_UPGRADE_COMPLETE"));
	}
	public static void Create(GameObject target, Vector3 offset, string text)
	{
		const string PATH = "Assets/Resources/Prefabs/Interfaces/Sim/landmark_levelup_anim.prefab";
		GameObject src = ResourceLoader.Load(PATH) as GameObject;

		//インスタンス生成
		GameObject obj = Instantiate(src) as GameObject;

		//親子付け
		Transform node = UIManager.GetLayerTransform(PANEL_TYPE.UI_MAIN);
		obj.transform.parent = node;
		obj.transform.localScale = Vector3.one;

		SimLevelUpAnimation script = obj.GetComponent<SimLevelUpAnimation>();
		script.Setup(target, offset, text);
	}

	/// <summary>
	/// オブジェクトの設定用
	/// </summary>
	public void Setup(GameObject target, Vector3 offset, string text)
	{
		m_target_obj = target;
		m_offset = offset;
		m_text.text = text;
		m_text_shadow.text = text;
		MovePos();
	}
	#endregion

	#region private method
	private void MovePos()
	{
		if(Camera.main == null)
		{
			Destroy(gameObject);
			return;
		}

		// With no target the popup stays where it last was until the animation ends.
		if(m_target_obj != null)
		{
			Vector3 screen_pos = Camera.main.WorldToScreenPoint(m_target_obj.transform.position);

			//UI 上の点として表示
			screen_pos.z = 1;
			Vector3 ui_pos = UIManager.MainCamera.ScreenToWorldPoint(screen_pos);
			ui_pos.z = 0f;

			transform.position = ui_pos + m_offset;
		}
	}
	#endregion
}
