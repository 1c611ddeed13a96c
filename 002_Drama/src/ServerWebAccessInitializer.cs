/*
 * Builds the web access object tree at startup. A facade object is placed beside this one, and
 * under it goes one object per SERVER_TYPE holding a configured control and manager. The
 * initializer then destroys its own GameObject.
 */
using System;
using UnityEngine;

/// <summary>
/// サーバー通信用初期化クラス
/// </summary>
public class ServerWebAccessInitializer : MonoBehaviour
{
	void Awake()
	{
		// facade
		GameObject webaccess_facade = new GameObject("webaccess_facade");
		webaccess_facade.AddComponent<ServerWebRequestFacade>();
		webaccess_facade.transform.parent = transform.parent;
		
		// WebAccessManager
		foreach( SERVER_TYPE type in Enum.GetValues( typeof( SERVER_TYPE ) ) ) {
			GameObject webaccess_manager = new GameObject("webaccess_manager_" + type.ToString());

			ServerWebAccessManager.ConfigParam cp_manager = new ServerWebAccessManager.ConfigParam();
			ServerWebAccessControl.ConfigParam cp_access = new ServerWebAccessControl.ConfigParam();

			// SIM gets verbose on and encrypted parameters, CHAT gets neither, and a type not
			// listed keeps the default false and null settings.
			switch( type ) {
			case SERVER_TYPE.SIM:
				cp_manager.verbose	= true;
				cp_access.encryptParam	= true;
				cp_access.stUserAgent	= "DORBETOR Web Client for SEN 2015";
				break;
			case SERVER_TYPE.CHAT:
				cp_manager.verbose	= false;
				cp_access.encryptParam	= false;
				cp_access.stUserAgent	= "DORBETOR Web Client for SEN 2015";
				break;
				}

			// Init returns null when the type is already registered, and the manager's Init then
			// receives that null.
			ServerWebAccessControl control = webaccess_manager.AddComponent<ServerWebAccessControl>().Init( type, cp_access );
			webaccess_manager.AddComponent<ServerWebAccessManager>().Init( type, control, cp_manager );
			webaccess_manager.transform.parent = webaccess_facade.transform;
		}


		Destroy( this.gameObject );

    }
}
