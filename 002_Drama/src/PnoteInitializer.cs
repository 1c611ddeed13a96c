using UnityEngine;

public class PnoteInitializer
{
	//------------------------------------------------------------------
#if UNITY_ANDROID
	public static void InitGUID(string guid, string noahid)
	{
		AppPreference.SetPnoteDef("Valletor.prod",	//セッション名
								"YOUR_PROJECT_NUMBER",	//プロジェクト番号
								"YOUR_APP_KEY",	//アプリキー
								noahid); //NOAHID

		AndroidJavaClass clsPnoteUtil = new AndroidJavaClass("jp.co.dorbetor.sgn.valletor.PnoteUtil");
		clsPnoteUtil.CallStatic("registerGUID", guid);
	}
#endif
}
