//========================================================================
//	DebugAction
public enum DebugState
{
    /// <summary>
    /// Close = -1 lies below Top = 0, so it is never a valid menu index.
    /// </summary>
    Close = -1,
    Top = 0,    //トップメニュー

    /// <summary>
    /// These states follow Top in order: System = 1 up to LogView = 6.
    /// </summary>
    System,     //システム周りのデバッグ
    Battle,     //戦闘周りのデバッグ
    Sim,        //シミュレーター周りのデバッグ
    Map,        //マップ周りのデバッグ
    Tool,       //ツール
    LogView,    //ログ周りのデバッグ

    Tutorial,   //チュートリアルのデバック

    /// <summary>
    /// Tutorial is 7 and ABTest is 8. Add new states after ABTest to keep these values.
    /// </summary>
    ABTest,     //ABテスト

}
