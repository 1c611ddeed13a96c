using UnityEngine;

/// <summary>
/// Banner of one gacha content. This base shows the top picture (downloaded from the banner
/// server into banner_top) over a background from the asset bundles; the pickup and step-up
/// banners override Init with their own animated loops.
/// </summary>
public class GachaBanner : MonoBehaviour
{
	private const string BG_PATH = "Assets/Download/Textures/Gacha/Bg/";

	/// <summary>
	/// Top picture; the subclasses set its server folder in Awake.
	/// </summary>
	public WWWTexture banner_top;

	/// <summary>
	/// Background of the plain banner; may be absent on the prefab.
	/// </summary>
	[SerializeField] private UITexture m_bg;

	private string m_bg_path;
	private bool m_bg_loading = false;

	public virtual void Init(SvGachaBanner banner_data, SvGachaLineup[] pickups = null)
	{
		if (!string.IsNullOrEmpty(banner_data.img_top))
		{
			banner_top.SetUrl(NetworkContext.bannerAssetURL);
			banner_top.StartDownLoad(banner_data.img_top);
		}
		if (m_bg != null && !string.IsNullOrEmpty(banner_data.img_bg))
		{
			m_bg_path = GetBgName(banner_data.img_bg);
			AssetBundleManager.LoadFile(m_bg_path, false);
			m_bg_loading = true;
		}
	}

	private void Update()
	{
		if (m_bg_loading && AssetBundleManager.IsDone)
		{
			m_bg_loading = false;
			m_bg.mainTexture = ResourceLoader.Load(m_bg_path) as Texture2D;
		}
	}

	private void OnDestroy()
	{
		if (m_bg_path != null)
		{
			AssetBundleManager.UnloadFile(m_bg_path);
		}
	}

	/// <summary>
	/// Asset path of a banner background by its name in the pack data; ".png" is added when the
	/// name has no extension ("gacha_bg_01" gives ".../Gacha/Bg/gacha_bg_01.png").
	/// </summary>
	protected string GetBgName(string img_bg)
	{
		string name = img_bg;
		if (!System.IO.Path.HasExtension(name))
		{
			name += ".png";
		}
		return BG_PATH + name;
	}
}
