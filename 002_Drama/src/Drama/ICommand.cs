namespace Drama
{
	/// <summary>
	/// One parsed row of a drama script. Column 0 is the branch tag (empty: always runs), column 1
	/// the COMMAND name, and the parameters start at column 2.
	/// </summary>
	public interface ICommand
	{
		/// <summary>
		/// Branch tag the row belongs to; empty means the row runs on every branch.
		/// </summary>
		string Branch { get; }

		COMMAND CmdType { get; }

		/// <summary>
		/// Asset kinds the command needs loaded before the drama starts (a bit set).
		/// </summary>
		ASSET AssetRequierment { get; }

		void Parse(string[] datas);
	}

	/// <summary>
	/// A command that needs a background picture (ASSET.BG); null means none.
	/// </summary>
	public interface IBgRequier : ICommand
	{
		string BgName { get; }
	}

	/// <summary>
	/// A command that needs an effect prefab (ASSET.EFFECT); null means none.
	/// </summary>
	public interface IEffectRequier : ICommand
	{
		string EffectName { get; }
	}

	/// <summary>
	/// A command that needs a character picture (ASSET.TEX_CHARA); -1 means no character.
	/// </summary>
	public interface ITextureCharaRequier : ICommand
	{
		int IdCharacter { get; }
	}

	/// <summary>
	/// A command that needs an object picture (ASSET.TEX_OBJ); null means none.
	/// </summary>
	public interface ITextureObjectRequier : ICommand
	{
		string TexName { get; }
	}

	/// <summary>
	/// A command that needs a text table (ASSET.TEXT) of the current story and chapter.
	/// </summary>
	public interface ITextRequier : ICommand
	{
		string DramaTextName { get; }
	}

	/// <summary>
	/// A command that speaks with a voice of the character's voice set; -1 means no voice.
	/// </summary>
	public interface IVoiceRequier : ICommand
	{
		int IdCharacter { get; }

		int IdVoice { get; }
	}

	/// <summary>
	/// A command that shows a list of pictures (the picture help).
	/// </summary>
	public interface ITexturesRequier : ICommand
	{
		string[] TexNames { get; }
	}
}
