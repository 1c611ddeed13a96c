using UnityEngine;

/// <summary>
/// Icon of an item stack: its picture (a hero's picture for heroes and wanted posters, the item
/// picture for training items, a sprite otherwise) and its count. Kind -1 shows the unknown mark.
/// </summary>
public class ItemIcon : IconBase
{
	private const string ITEM_TEX_PATH = "Assets/Download/Textures/Item/S/";

	[SerializeField] private UITexture	m_texture		= null;
	[SerializeField] private UISprite	m_icon_sprite	= null;
	[SerializeField] private UILabel	m_num			= null;
	[SerializeField] private GameObject	m_unknown		= null;

	private SvItemData	m_sv_data		= null;
	private bool		m_none_num_flag	= true;
	private string		m_tex_path		= null;

	/// <summary>
	/// The stack shown; null for the unknown mark.
	/// </summary>
	public SvItemData SvData { get { return m_sv_data; } }

	public void SetItem(SvItemData item)
	{
		m_sv_data = item;
		ShowItem();
	}

	public void SetItem(int item_kind, int item_id, int num)
	{
		if (item_kind < 0)
		{
			m_sv_data = null;
		}
		else
		{
			m_sv_data = new SvItemData();
			m_sv_data.category	= item_kind;
			m_sv_data.id		= item_id;
			m_sv_data.num		= num;
			m_sv_data.max		= num;
		}
		ShowItem();
	}

	/// <summary>
	/// With true (the default) a stack of none is drawn greyed out.
	/// </summary>
	public void SetNoneNumFlag(bool flag)
	{
		m_none_num_flag = flag;
		UpdateNum();
	}

	/// <summary>
	/// Shows the stack's count again after it changed.
	/// </summary>
	public void UpdateNum()
	{
		int num = (m_sv_data != null) ? m_sv_data.num : 0;
		if (m_num != null)
		{
			m_num.gameObject.SetActive(m_sv_data != null && num > 1);
			m_num.text = "x" + num;
		}
		Color color = (m_sv_data != null && m_none_num_flag && num <= 0) ? Color.gray : Color.white;
		if (m_texture != null) m_texture.color = color;
		if (m_icon_sprite != null) m_icon_sprite.color = color;
	}

	/// <summary>
	/// Marks the icon by the compose rules of the situation (see ItemIconExtend_UnableSelect).
	/// </summary>
	public void Extend_UnableSelect(ItemIconExtend_UnableSelect.Situation situation)
	{
		Extend<ItemIconExtend_UnableSelect>().SetSituation(this, situation);
	}

	/// <summary>
	/// Holding the icon shows the item's name and explanation beside it.
	/// </summary>
	public void Extend_TouchInfoFrame()
	{
		Extend<ItemIconExtend_TouchInfoFrame>().SetIcon(this);
	}

	protected override void Update()
	{
		base.Update();
		// The picture may still be on its way from the asset bundle.
		if (m_texture != null && m_texture.mainTexture == null && !string.IsNullOrEmpty(m_tex_path))
		{
			m_texture.mainTexture = ResourceLoader.Load(m_tex_path) as Texture;
		}
	}

	private void ShowItem()
	{
		if (m_unknown != null)
		{
			m_unknown.SetActive(m_sv_data == null);
		}

		string path = null;
		string sprite = string.Empty;
		if (m_sv_data != null)
		{
			path = GetTexturePath(m_sv_data);
			if (path == null)
			{
				ClItemData cl_data = DataTableManager.GetData<ClItemData>(m_sv_data.category);
				if (cl_data != null)
				{
					sprite = cl_data.icon_name;
				}
			}
		}

		if (m_icon_sprite != null)
		{
			m_icon_sprite.gameObject.SetActive(path == null && m_sv_data != null);
			m_icon_sprite.spriteName = sprite;
		}
		if (m_texture != null)
		{
			m_texture.gameObject.SetActive(path != null);
			if (path != m_tex_path)
			{
				m_texture.mainTexture = null;
				if (path != null)
				{
					AssetBundleManager.LoadFile(path, true);
					m_texture.mainTexture = ResourceLoader.Load(path) as Texture;
				}
			}
		}
		m_tex_path = path;
		UpdateNum();
	}

	/// <summary>
	/// Picture file of a stack, or null when the item is drawn with a sprite.
	/// </summary>
	private static string GetTexturePath(SvItemData item)
	{
		if (item.category == (int)ITEM_KIND.HERO || item.category == (int)ITEM_KIND.HERO_WANTED_POSTER)
		{
			return HeroUtil.GetTexturePath(item.id, CharacterData.CHARA_TEX_SIZE.S_SIZE);
		}
		SvItemTrainingData training = BaseDataManager.GetItemTraningData(item.category, item.id);
		if (training != null && !string.IsNullOrEmpty(training.icon_s_name))
		{
			return ITEM_TEX_PATH + training.icon_s_name + ".png";
		}
		return null;
	}
}
