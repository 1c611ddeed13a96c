/// <summary>
/// Each value is a 24-bit RGB number with no alpha byte, so the red component is the top byte.
/// </summary>
public enum ColorType
{
    //非カテゴリ
    ValletorBlack = 0x282828,

    //ドラマ
    DramaLogTalker = 0x40E0D0,

    /// <summary>
    /// This is the same value as BattleError. Converting it back to a name may give either member.
    /// </summary>
    LessResource = 0xff4040,  //リソースが足りない時のフォントカラー

    //インスタントメッセージ
    InstMessage_Accept = 0xffff,

    //ここからチャット
    Chat_System = 0xffff,
    /// <summary>
    /// Chat_System and InstMessage_Accept share 0xffff (red 0, green 0xff, blue 0xff), so their
    /// names are interchangeable when converting from a number.
    /// </summary>
    Chat_Channel = 0x8cff,
    Chat_All = 0xffffff,
    Chat_Alliance = 0xf39600,
    Chat_ItemLink = 0xfff446,
    //以降 UIColor

    //戦闘
    BattleError = 0xff4040,  //バトル内で表示する error 時のカラー

    //キャンペーン
    CampaignNo = 0xffff00, //イベント開催なし時のカラー

    //スキル
    SkillName = 0x4e36ff,
}
