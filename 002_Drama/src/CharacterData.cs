/// <summary>
/// Table record of a character's pictures, name and voice set, found by character id
/// (CharacterData.txt). Heroes and story characters share it.
/// </summary>
public class CharacterData : BinaryData
{
	/// <summary>
	/// Picture sizes; the value indexes chara_tex_data and Drama.LoadRequierment.CHARA_TEX_PATH.
	/// </summary>
	public enum CHARA_TEX_SIZE
	{
		LL_SIZE,
		L_SIZE,
		M_SIZE,
		S_SIZE,
		LL_BG,
	}

	/// <summary>
	/// Picture names of one size: tex_0 normal, tex_1 awakened; "-1" for none.
	/// </summary>
	public class TexData
	{
		public string tex_0;
		public string tex_1;
	}

	public int			id_name;			// text id of the name
	public int			id_voice_set;		// first id of VoiceData, -1 for no voice
	public string		chara_bg_tex_path;	// picture name of the battle background (LL_BG)
	public TexData[]	chara_tex_data;		// one per CHARA_TEX_SIZE up to S_SIZE

	/// <summary>
	/// The character's name, or null for an unknown id.
	/// </summary>
	public static string GetName(int id)
	{
		CharacterData data = DataTableManager.GetData<CharacterData>(id);
		if (data == null)
		{
			return null;
		}
		return DataTableManager.GetText(data.id_name);
	}
}
