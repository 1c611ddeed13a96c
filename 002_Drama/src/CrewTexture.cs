using UnityEngine;

/// <summary>
/// The look of a crew member made with the crew maker: its crew type and base look.
/// </summary>
public class CrewVisual
{
	public int CrewType;
	public int BaseVisual;

	public CrewVisual(int crew_type, int base_visual)
	{
		CrewType = crew_type;
		BaseVisual = base_visual;
	}
}

/// <summary>
/// Pictures of crew members in one size: the file of a crew look and putting it on a texture
/// widget. Pictures are "Assets/Download/Textures/Crew/&lt;size&gt;/crew_&lt;type&gt;_&lt;base&gt;.png".
/// </summary>
public class CrewTexture
{
	public enum Size
	{
		S,
		M,
		L,
	}

	public const string TEXTURE_PATH = "Assets/Download/Textures/Crew/";

	public static readonly CrewTexture SizeS = new CrewTexture(Size.S);
	public static readonly CrewTexture SizeM = new CrewTexture(Size.M);
	public static readonly CrewTexture SizeL = new CrewTexture(Size.L);

	private readonly Size m_size;

	private CrewTexture(Size size)
	{
		m_size = size;
	}

	public static CrewTexture Get(Size size)
	{
		switch (size)
		{
			case Size.S: return SizeS;
			case Size.M: return SizeM;
			default: return SizeL;
		}
	}

	/// <summary>
	/// File name (no folder, no extension) of the crew's picture; the drama keys its loaded
	/// textures by it.
	/// </summary>
	public string GetBaseName(int crew_type, int base_visual)
	{
		return string.Format("crew_{0}_{1}", crew_type, base_visual);
	}

	public string GetPath(string base_name)
	{
		return TEXTURE_PATH + m_size.ToString() + "/" + base_name + ".png";
	}

	/// <summary>
	/// Files to load before the crew can be shown in this size.
	/// </summary>
	public string[] GetAssetPathes(CrewVisual visual)
	{
		return new string[] { GetPath(GetBaseName(visual.CrewType, visual.BaseVisual)) };
	}

	/// <summary>
	/// Puts the crew's picture of the given size on the texture widget; with activate the widget's
	/// object is switched on as well.
	/// </summary>
	public static void AttachTo(UITexture target, CrewVisual visual, Size size, bool activate)
	{
		CrewTexture sized = Get(size);
		string path = sized.GetPath(sized.GetBaseName(visual.CrewType, visual.BaseVisual));
		target.mainTexture = (Texture)ResourceLoader.Load(path);
		if (activate)
		{
			target.gameObject.SetActive(true);
		}
	}
}
