//------------------------------------------------------------------------
//	DialogKind.cs
//------------------------------------------------------------------------
//	29-Mon Oct 03 15:11:13 JST 2011
//------------------------------------------------------------------------

public enum DIALOG_KIND {

	/// <summary>
	/// NONE = -1 sits outside the range, so TUTORIAL_LOCK is 0 and the real kinds run from 0 to MAX
	/// - 1.
	/// </summary>
	NONE = -1,

	TUTORIAL_LOCK,									// チュートリアル操作ロック

	BATTLE_QUIT,									// 戦闘終了	
	BATTLE_GIVE_UP_CONTINUE,						// 戦闘　継続メニュー	
	BATTLE_GIVE_UP,									// 戦闘　ボタンを表示
	
	UPGRADE_QUIET,									// アップグレード　静かなる研究所
	BUILD_QUIET,						            // ビルド　静かなる研究所	
	UPGRADE_SHIP,
	/// <summary>
	/// The spelling of this member is part of its name, and every reference to it uses it as
	/// written.
	/// </summary>
	IMMEDEATE_COMPLETE,
	RESULT_CORRECT,								    // 戦闘リザルト画面更新時 
	LOG_MAIL_BOX_INFO,
	LOG_MAIL_BOX_PRESENT,
	LOG_MAIL_BOX_FRIEND_OK,						    // フレンド承諾確認　@コーナースクロールウインドウ用
	RTS_RESULT_LEVELUP,							    // スクロールウィンドウ　借り用
	GACHA_CONFIRMATION_PREMIUM,					    // 課金ガチャ　確認画面
	GACHA_CONFIRMATION_NORMAL,					    // 通常ガチャ　確認画面
	GACHA_BONUS_DIALOG,							    // ボーナスゲット画面
	GACHA_NORMAL_POINT_SHORTAGE,				    // ガチャ　ガチャポイント不足
	PRESENT_BOX_ALL_RECEIVE, 					    // プレゼントボックス　一括受託確認画面
	PRESENT_BOX_ALL_DELETE, 					    // プレゼントボックス　一括削除確認画面
	PRESENT_BOX_RECEIVE_OVER_HERO, 				    // プレゼントボックス　受託上限オーバー
	PRESENT_BOX_RECEIVE_OVER_RESOURCE, 			    // プレゼントボックス　受託上限オーバー	
	APPLICATION_QUIT,							    // アプリケーション　終了	
	COMMON_SENT_PRESENTBOX,						    // プレゼントボックスに送るメッセージ	
	SCOUT_CREW_MAX,								    // 忠士団最大アラート	
	/// <summary>
	/// Kinds are numbered purely by order. Inserting one here would shift every later value,
	/// including SERVER_LOCK and MAX.
	/// </summary>
	BATTLE_CONTINUE,								// 戦闘　続けるメニュー
	
	RAISE_RESOURCE_CAPA,							// リソース総量増やす
	RAISE_RESOURCE_CAPA_BEFORE_TUTO,				// チュートリアル要因のリソース総量を増やす
	BATTLE_NEXT_ENEMY,						        // 戦闘 「次の敵へ」
	
	QUEST_JUMP_ITEM_CONFIRM,                        // クエストアイテムジャンプ確認画面
	QUEST_JUMP_SKILL_CONFIRM,                       // クエストスキルジャンプ確認画面
	
	SHOP_PURCHASE_CONFIRM,                          // ショップ購入確認
	SHOP_PURCHASE_UNCOMPLETE,                       // ショップ購入中断確認
	SHOP_PURCHASE_CONFIRM_STARTER_PACK,             // スタートパック購入確認

    /// <summary>
    /// SERVER_LOCK is 33, the last real kind.
    /// </summary>
    SERVER_LOCK,                                    // サーバーがメンテナンス中

	/// <summary>
	/// MAX is 34, the number of kinds excluding NONE. It can size per-kind arrays.
	/// </summary>
	MAX,
}
