/*
 * Holds region identifiers, PlayerPrefs keys, server root URLs and client constants, and maps a
 * region code to its root URL.
 */
using UnityEngine;

public class ServerDef
{
	public const string SERVER_ID_REGION_NA_1 = "NA1";
	public const string SERVER_ID_REGION_EU_1 = "EU1";
	public const string SERVER_ID_REGION_SE_1 = "SE1";

	public const string SERVER_PLAYER_PREF = "server_pref";
	public const string SERVER_URL_PLAYER_PREF = "server_url_pref";
	
	public const string rootURL_Service = "https://game-service.example/socialsv/";
	public const string rootURL_Europe = "https://game-service-eu.example/socialsv/";
	public const string rootURL_SEA = "https://game-service-sea.example/socialsv/";
	
	
	public const string simSchema   = "http://";
	public const string userAgent_SIM = "DORBETOR Web Client for SEN 2015";
	public const string userAgent_CHAT = "DORBETOR Web Client for SEN 2015";

	
	public const string simLoginDigestSalt = "xxxx";

	public static string debug_rootURL;


	public static string getSavedRootUrl()
	{
		// Returns null when nothing is saved under server_url_pref.
		if (PlayerPrefs.HasKey(SERVER_URL_PLAYER_PREF))
		{
			return PlayerPrefs.GetString(SERVER_URL_PLAYER_PREF);
		}
		return null;
	}

	public static string getRootUrlForRegionCode(string regionCode)
	{
		// Matching is exact and case-sensitive; any other code, including null or "eu1", gets the
		// same URL as NA1.
		switch (regionCode)
		{
			case SERVER_ID_REGION_EU_1:
				return rootURL_Europe;

			case SERVER_ID_REGION_SE_1:
				return rootURL_SEA;

			case SERVER_ID_REGION_NA_1:
				return rootURL_Service;

			default:
				return rootURL_Service;
		}
	}
}
