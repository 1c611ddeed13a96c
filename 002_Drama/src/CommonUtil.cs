/// <summary>
/// 共通のユーティリティ群
/// </summary>
public static class CommonUtil {

	/// <summary>
	/// 任意プレゼントのダイアログを開きます
	/// </summary>
	public static void OpenDialog_SentPresentBox(){
		// The two null arguments pass no open or close handlers.
		DialogMessage.Open (
			DIALOG_KIND.COMMON_SENT_PRESENTBOX,
			null, null
		);
	}
}
