/*
 * Persists login account, world and language through SystemFunction's string and int storage, with
 * no caching, so each read goes back to storage. Defaults are an empty account, world -1 and the
 * system language id.
 */
using UnityEngine;


public class SaveContext
{
	private static readonly string keyLoginAccount = "login_account";
	private static readonly string keyLoginWorld = "login_world";
	private static readonly string keyLanguage = "use_language";

	public static System.Action<string> onLoginAccountUpdated;

	public static string loginAccount
	{
		get { 
			return SystemFunction.LoadString(keyLoginAccount, string.Empty);
		}
		set { 
			SystemFunction.SaveString(keyLoginAccount, value);
			// Listeners are told only after the new account is saved, so a read inside the
			// callback already returns the new value.
			if( onLoginAccountUpdated != null ) {
				onLoginAccountUpdated(value);
			}
		}
	}

	public static int loginWorld
	{
		get { 
			// -1 is returned when no world has been saved yet.
			return SystemFunction.LoadInt(keyLoginWorld, -1);
		}
		set { 
			SystemFunction.SaveInt(keyLoginWorld, value);
		}
	}

	public static int language
	{
		get { 
			return SystemFunction.LoadInt(keyLanguage, LocalizationManager.GetSystemLanguageID());
		}
		set { 
			SystemFunction.SaveInt(keyLanguage, value);
		}
	}
}
