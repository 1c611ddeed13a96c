using UnityEngine;

/// <summary>
/// The amount just collected ("+1,200" with the resource's icon) floating up over the landmark it
/// came from; it removes itself when its time is over.
/// </summary>
public class CollectResourceValueLabel : MonoBehaviour
{
	const string PATH = "Assets/Resources/Prefabs/Interfaces/Sim/resource_get.prefab";

	// How far (interface units) the label rises over its time.
	public float m_rise = 60f;

	[SerializeField] private UILabel	m_value;
	[SerializeField] private UISprite	m_icon;
	// Shown when a campaign raised the amount.
	[SerializeField] private GameObject	m_campaign;

	private GameObject	m_target;
	private Vector3		m_offset;
	private float		m_time;

	public static CollectResourceValueLabel Create(RESOURCE_TYPE type, int value, GameObject target, Vector3 offset, bool is_campaign)
	{
		GameObject src = ResourceLoader.Load(PATH) as GameObject;
		GameObject obj = Instantiate(src) as GameObject;
		obj.transform.parent = UIManager.GetLayerTransform(PANEL_TYPE.UI_MAIN);
		obj.transform.localScale = Vector3.one;

		CollectResourceValueLabel label = obj.GetComponent<CollectResourceValueLabel>();
		label.Setup(type, value, target, offset, is_campaign);
		return label;
	}

	private void Setup(RESOURCE_TYPE type, int value, GameObject target, Vector3 offset, bool is_campaign)
	{
		m_target = target;
		m_offset = offset;
		m_time = 0f;
		m_value.text = "+" + SimFunc.GetResourcesStr(value);
		m_icon.spriteName = "common_icon_" + type.ToString().ToLower();
		m_campaign.SetActive(is_campaign);
		MovePos();
	}

	void Update()
	{
		m_time += Time.deltaTime;
		if (m_time >= SimDef.SIM_COLLECT_RESOURCE_TIME || m_target == null || Camera.main == null)
		{
			Destroy(gameObject);
			return;
		}
		MovePos();
	}

	// Over the target's screen position on the interface plane, risen by the time passed.
	private void MovePos()
	{
		if (m_target == null || Camera.main == null)
		{
			return;
		}
		Vector3 screen = Camera.main.WorldToScreenPoint(m_target.transform.position);
		screen.z = 1;
		Vector3 ui_pos = UIManager.MainCamera.ScreenToWorldPoint(screen);
		ui_pos.z = 0f;
		transform.position = ui_pos + m_offset;
		transform.localPosition += Vector3.up * (m_rise * m_time / SimDef.SIM_COLLECT_RESOURCE_TIME);
	}
}
