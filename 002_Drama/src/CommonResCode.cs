using UnityEngine;

/// <summary>
/// レスポンスコードを保持するクラス.
/// この値はサーバ側から返されます.
/// </summary>
public class CommonResCode
{
	// ここは固定
	public const int SUCCESS				=    0;		//成功
	/// <summary>
	/// Negative codes are shared, fixed values; adding new codes must not reuse these.
	/// </summary>
	public const int ERROR					=   -1;		//エラー
	public const int FATAL_ERROR			=   -2;		//致命的エラー
	public const int SESSION_TIMEOUT		=   -3;		//セッションタイムアウト
	public const int MAINTENANCE_NOW		=   -4;		//メンテナンス中
	public const int CONNECTION_ERROR		=   -5;		//接続エラー
	public const int DOUBLE_LOGIN			=   -6;		//多重ログイン
	public const int DATA_VERSION_UPDATE	=   -7;		//マスターデータの更新検知
	
	// ここから次を書いていく
	public const int ACCESS_RESTRICTION = 10;
	
	/// <summary>
	/// Codes are grouped by hundreds by area, so new codes belong inside the range of their group.
	/// </summary>
	public const int JSON_ERROR					= 100;  //json解析エラー
	
	public const int AUTH_ERROR					= 200;	//認証エラー
	public const int LOGIN_ERROR				= 201;  //ログインエラー
	public const int UUID_EMPTY					= 202;  //uuid存在しない
	public const int ACCOUNT_ID_EMPTY			= 203;  //account_idが存在しない
	public const int SECURE_ID_CHECK_FAILURE	= 204;  //secure_idのチェック失敗
	public const int UUID_CHECK_FAILURE			= 205;  //uuidチェック失敗
	public const int BAN_USER					= 206;	//BAN中のユーザ
	public const int UUID_ALREADY_REGISTERED	= 207;	//uuidが登録済み
	public const int ACCOUNT_ID_ALREADY_REGISTERED = 208;	// account_idが登録済み
	public const int CB_USERHASH_NOTFOUND_WHITELIST= 209;	// CBIDが見つからなく、許可リストにも無かった
	public const int TRANSFER_PASSWORD_LENGTH_SHORT= 210;	//引継ぎパスワードが短い
	public const int TRANSFER_PASSWORD_LENGTH_LONG = 211;	//引継ぎパスワードが長い
	public const int TRANSFER_PASSWORD_COOLTIME	   = 212;	// ログイン拒否ペナルティ発生
	public const int TRANSFER_PASSWORD_NOT_EXIST   = 213;	// 引継ぎパスワードが存在しない場合
	public const int TRANSFER_PASSWORD_DIFFER      = 214;	// 登録てれている引継ぎパスワードと異なる
	public const int TRANSFER_PASSWORD_OTHER_PLATFORM = 215;// 引き継ぎパスワードが異なるプラットフォーム
	public const int LOGIN_LIMIT_FOR_TRAFFIC 	   = 216;	// トラフィック制限
	
	public const int IAP_PLATFORM_MISMATCH 	= 300;  //購入プラットフォーム　アプリ プラットフォーム　不一致
	public const int IAP_VERIFY_FAILURE 	= 301;  //課金基盤　購入検証 失敗
	/// <summary>
	/// The purchase group skips 302 to 310, so a new purchase code can use one of those values
	/// without clashing.
	/// </summary>
	public const int IAP_BIRTHDATE_NOT_REGISTERED = 311; // 購入者の年齢が未登録

	public const int INVITE_CODE_NOT_EXIST  = 400; //招待キー無し.	
}
