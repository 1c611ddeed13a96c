/*
 * Keeps the current language and the folder names derived from it for drama, text and texture
 * assets, defaulting to English. Setup reads the saved "Language" preference, falling back to the
 * system language, and passes it to SetLanguage. SetLanguage updates the id, the paths and
 * Localization.language together. Only English and Japanese are mapped.
 */
using UnityEngine;

public static class LocalizationManager
{
	private static string m_DramaLanguagePath = "English";
	public static string DramaLanguagePath { get { return m_DramaLanguagePath; } }

	private static string m_TextLanguagePath = "EN";
	public static string TextLanguagePath { get { return m_TextLanguagePath; } }

	private static string m_TextureLanguagePath = "EN";
	public static string TextureLanguagePath { get { return m_TextureLanguagePath; } }

	private static int m_CurrentLanguage = (int)TEXT_LANGUAGE.EN;
	public static int CurrentLanguage { get { return m_CurrentLanguage; } }

	public const string LANGUAGE_ISO_CODE_EN = "EN";
	public const string LANGUAGE_ISO_CODE_JA = "JA";

	public static void Setup ()
	{
		SetLanguage (LocalizationManager.GetPlayerPrefLanguageID());
	}

	/// <summary>
	/// Any other id still stores m_CurrentLanguage, but leaves the path fields at their previous
	/// values and gives Localization.language an empty isoCode.
	/// </summary>
	public static void SetLanguage ( int gamedef_language )
	{
		m_CurrentLanguage = gamedef_language;

		string isoCode = string.Empty;
		switch ( gamedef_language )
		{
			case (int)TEXT_LANGUAGE.EN:
				isoCode = LANGUAGE_ISO_CODE_EN;

				m_DramaLanguagePath = "English";
				m_TextLanguagePath = LANGUAGE_ISO_CODE_EN;
				m_TextureLanguagePath = LANGUAGE_ISO_CODE_EN;
				break;

			case (int)TEXT_LANGUAGE.JA:
				isoCode = LANGUAGE_ISO_CODE_JA;

				m_DramaLanguagePath = "Japanese";
				m_TextLanguagePath = LANGUAGE_ISO_CODE_JA;
				m_TextureLanguagePath = LANGUAGE_ISO_CODE_JA;
				break;
		}

		Localization.language = isoCode;

	}

	public static void LoadAssetBundle()
	{
		// Loads the localization CSV from the asset path and hands it to Localization.
		TextAsset hoge = ResourceLoader.Load("Assets/Download/Data/Localization_AssetBundle.txt") as TextAsset;
		Localization.LoadCSV( hoge );
	}

	public static string GetPlayerPrefLanguageCode()
	{
		// A saved preference takes priority over the device language.
		if ( PlayerPrefs.HasKey("Language") )
		{
			return PlayerPrefs.GetString ("Language");
		}
		return GetSystemLanguageISOCode();
	}

	public static int GetPlayerPrefLanguageID()
	{
		return LocalizationManager.GetLanguageID( GetPlayerPrefLanguageCode() );
	}

	public static int GetSystemLanguageID()
	{
		return LocalizationManager.GetLanguageID( GetSystemLanguageISOCode() );
	}
	
	public static string GetSystemLanguageISOCode()
	{
		// Any system language other than English or Japanese falls back to EN.
		switch ( Application.systemLanguage )
		{
			case SystemLanguage.English:	return LANGUAGE_ISO_CODE_EN;
			case SystemLanguage.Japanese:	return LANGUAGE_ISO_CODE_JA;
		}
		
		return LANGUAGE_ISO_CODE_EN;
	}

	private static int GetLanguageID( string isoCode )
	{
		// An unrecognized code, including a saved value other than EN or JA, maps to the EN id.
		switch (isoCode)
		{
			case LANGUAGE_ISO_CODE_EN:
				return (int)TEXT_LANGUAGE.EN;

			case LANGUAGE_ISO_CODE_JA:
				return (int)TEXT_LANGUAGE.JA;
		}
		return (int)TEXT_LANGUAGE.EN;
	}
}
