using UnityEngine;

/// <summary>
/// The gacha screen: the premium and free tabs, the executor that draws, and the button to the
/// scout shop. SetPacks hands the lineup to both tabs; after each draw the reply's lineup
/// replaces it.
/// </summary>
public class GachaUI : MonoBehaviour
{
	/// <summary>
	/// Goes to the scout shop.
	/// </summary>
	public UIEventListener m_btn_scout;

	[SerializeField] private UIEventListener m_tab_premium;
	[SerializeField] private UIEventListener m_tab_free;
	[SerializeField] private GachaPage_Premium m_gacha_premium;
	[SerializeField] private GachaPage_Free m_gacha_free;

	private GachaExecutor m_executor;

	public GachaExecutor Executor { get { return m_executor; } }

	private void Awake()
	{
		m_executor = gameObject.AddComponent<GachaExecutor>();
		m_executor.eventExecuted += OnExecuted;

		m_btn_scout.onClick = OnClick_Scout;
		m_tab_premium.onClick = (GameObject go) => ShowPage(GachaTypeDef.Premium);
		m_tab_free.onClick = (GameObject go) => ShowPage(GachaTypeDef.Normal);

		ShowPage(GachaTypeDef.Premium);
	}

	public void SetPacks(SvGachaPack[] packs)
	{
		if (packs == null)
		{
			packs = new SvGachaPack[0];
		}
		m_gacha_premium.SetPacks(packs, m_executor);
		m_gacha_free.SetPacks(packs, m_executor);
	}

	/// <summary>
	/// Shows the tab of the given type; the other one is hidden.
	/// </summary>
	public void ShowPage(GachaTypeDef type)
	{
		if (m_executor.IsExecuting)
		{
			return;
		}
		m_gacha_premium.gameObject.SetActive(type == GachaTypeDef.Premium);
		m_gacha_free.gameObject.SetActive(type == GachaTypeDef.Normal);
	}

	private void OnExecuted(GameGachaExecResponse res)
	{
		if (res.packs != null)
		{
			SetPacks(res.packs);
		}
		else
		{
			m_gacha_premium.UpdateContents();
			m_gacha_free.UpdateContents();
		}
	}

	private void OnClick_Scout(GameObject go)
	{
		if (m_executor.IsExecuting || !SceneManager.IsDone)
		{
			return;
		}
		ChangeSceneParam param = SceneUtil.GetSceneChangeParam(Scene.scout);
		if (param != null)
		{
			SceneManager.ChangeScene(param);
		}
	}
}
