/*
 * Builds the login payload and the hash strings it carries. LoginInfo gathers the account, its
 * derived secure ID, the build version, a stored hash or the device UUID, and language and device
 * details. The static helpers produce uppercase hex MD5 digests and a base URL.
 */
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public class LoginUtil
{
	public class LoginInfo
	{
		public string account;	//login_id
		public string secure_id; //plain_pass → SecureID変換
		public string check_code; //ハッシュコード

		//コンフィグ所持情報----------------------------------
		public string uuid;
		public string hash;
		public int language;
		public string languageISOCode;
		public string platform;
		public string device;
		public string carrier;

		// 接続デバイス種別
		//	1：iPhone
		//	2：Android
		//	9：EMULATOR
		public int platform_id;

		// 購入抗力ストア種別
		//	1：APP STor版
		//	2：Google Play版
		public int store_id;

		public LoginInfo(string account_)
		{
			account = account_;
			secure_id = GetLoginSecureID(account);
			check_code = BuildTime.BUILD_VERSION;

			// The UUID is filled only while no "account_hash" is stored; once a hash exists, uuid
			// is sent empty.
			hash = PlayerPrefs.GetString("account_hash", string.Empty);
			if(hash == string.Empty)
			{
				uuid = BundleInfo.GetUUID();
			}else{
				uuid = string.Empty;
			}

			language = LocalizationManager.GetPlayerPrefLanguageID();
			languageISOCode = LocalizationManager.GetPlayerPrefLanguageCode();
			platform = SystemInfo.operatingSystem;
			device = SystemInfo.deviceModel;
			carrier = "NONE";

			// Both ids are fixed at 2, the values the comments above list for Android and Google
			// Play.
			platform_id = 2;
			store_id = 2;
		}
	}
	public static string GetLoginSecureID(string login_name)
	{
		string pass = string.Empty;
		string salt = "xxxx";
		// The name appears twice before the salt, so "ab" hashes "abab" plus the salt; the 16
		// digest bytes become 32 uppercase hex characters.
		string key = login_name + login_name + salt;
		byte[] src = MD5.Create().ComputeHash(Encoding.Default.GetBytes(key));
		for (int i = 0; i < src.Length; i++) 
		{
			pass += string.Format("{0:X2}", src[i]);
		}
		return pass;
	}
	public static string FQDN2URL(string fqdn, string contextPath)
	{
		// The context path is wrapped in slashes, so "api" adds "/api/" after the host.
		string url = "http://" + fqdn;
		url += ("/" + contextPath + "/");
		return url;
	}
	public static string CreateHash(string p)
	{
		//文字列をbyte変換
		byte[]  bytes = System.Text.Encoding.UTF8.GetBytes(p);
		
		//MD5CryptoServiceProviderオブジェクトを作成
		MD5CryptoServiceProvider md5 = 
			new MD5CryptoServiceProvider();
		
		//ハッシュ変換
		byte[] data = md5.ComputeHash(bytes);
		
		//byte型配列を16進数の文字列に変換
		string result = string.Empty;
		foreach (byte b in data)
		{
			result += b.ToString("X2");
		}
		return(result);
	}
}
