//貨物船主役情報
public class SvHeroPersonalData
{
	/// <summary>
	/// Per character data shared by every hero with this personal id.
	/// </summary>
	public int	id;						//貨物船主役ID
	public string encount_drama;		//優先的に表示するドラマ
	/// <summary>
	/// SP evolve becomes possible once the awakening value reaches this.
	/// </summary>
	public int	awaken_level;			//SPエボルブ出来るようになる覚醒値
	public string awaken_drama;			//SP貨物船開放時のドラマ
	public int awaken_start_quest_id;	//SP貨物船未エボルブ貨物船が出現するクエストID
	public int name_text_id;			//貨物船名テキストID
	public string nickname;				//貨物船愛称
	public string nickname_awakening;	//貨物船SP未エボルブ愛称
	public string description;			//貨物船説明文
	public int is_story_chara;			//ストーリー上に出てるキャラかどうか
};
