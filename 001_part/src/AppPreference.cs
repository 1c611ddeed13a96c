using UnityEngine; 

/// <summary>
/// アプリ用設定.
/// </summary>
public static class AppPreference {
	/// <summary>
	/// Fully qualified name of the native Java class. Every setter below looks it up at run time,
	/// so it must match the Android plugin exactly.
	/// </summary>
	private static string ClassName = "jp.co.dorbetor.lanvania.valletor.AppPreference";
	
	/// <summary>
	/// デバッグ用設定.
	/// </summary>
	/// <param name="isDebug">デバッグログ出力をするかどうか</param>
	public static void SetDebugLog(bool isDebug) {
		AndroidJavaClass cls = new AndroidJavaClass (ClassName);
		// The method name and argument types must match a static Java method, or the call throws
		// at run time.
		cls.CallStatic ("SetDebugLog", isDebug);
	} 
	
	/// <summary>
	/// PUSH用設定.
	/// </summary>
	/// <param name="app_id">アプリID</param>
	/// <param name="sender_id">送信者ID</param>
	/// <param name="secret_key">シークレットキー</param>
	/// <param name="noahid">Noah-ID</param>
	public static void SetPnoteDef(string app_id, string sender_id, string secret_key, string noahid) {
		AndroidJavaClass cls = new AndroidJavaClass (ClassName);
		// The native call runs first, so if it throws, nothing is written to PlayerPrefs.
		cls.CallStatic ("SetPnoteDef", app_id, sender_id, secret_key, noahid);
		
		PlayerPrefs.SetString("PNOTE_APP_ID", app_id);
		PlayerPrefs.SetString("PNOTE_SECRET_KEY", secret_key);
		PlayerPrefs.SetString("PNOTE_NOAH_ID", noahid);
	}

	/// <summary>
	/// 課金用設定.
	/// </summary>
	/// <param name="public_key">公開鍵</param>
	public static void SetIAPDef(string public_key) {
		AndroidJavaClass cls = new AndroidJavaClass (ClassName);
		cls.CallStatic ("SetIAPDef", public_key);
	}
	
	/// <summary>
	/// Atom用設定.
	/// </summary>
	/// <param name="custom_scheme">アプリスキーム名</param>
	/// <param name="prefs_key">ファイルの保存に使用するKEY値</param>
	/// <param name="delimiter">区切り文字</param>
	public static void SetAtomDef(string custom_scheme, string prefs_key, string delimiter) {
		AndroidJavaClass cls = new AndroidJavaClass (ClassName);
		cls.CallStatic ("SetAtomDef", custom_scheme, prefs_key, delimiter);
	}
}
