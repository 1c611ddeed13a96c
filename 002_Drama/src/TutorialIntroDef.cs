/// <summary>
/// Intro tutorial phases in play order. The value is the phase number the server keeps as
/// intro_progress: TutorialManager steps to the next phase by adding one, reports phase + 1 as the
/// place to resume, and BootMain compares the saved number with InputName (12), WaitDownload (13)
/// and End (15).
/// </summary>
public enum TutorialIntroDef
{
	None = -1,

	DataTransferConfirmation = 0,	// 引き継ぎ確認（新規アカウント）
	TutorialDownload,				// チュートリアルのダウンロードと共通ロード
	Drama_1_1a,						// クエスト101 開始ドラマ
	RTS_1,							// クエスト101 戦闘
	Drama_1_1b,						// クエスト101 終了ドラマ
	MAP_1,							// イベントマップ
	Drama_1_2a,						// クエスト102 開始ドラマ
	RTS_2,							// クエスト102 戦闘
	Drama_1_2b,						// クエスト102 終了ドラマ
	MAP_2,							// 戦闘後のマップ
	SIM_1,							// 母港（建造・酒場・強化）
	OpMovie,						// オープニングムービー
	InputName,						// 名前入力
	WaitDownload,					// 残りのダウンロード待ち
	GameSummary,					// ゲーム概要
	End,							// 完了
}
