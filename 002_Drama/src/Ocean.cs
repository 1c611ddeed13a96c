/*
 * Creates the ocean model from a named prefab and, for fort battles, freezes its scrolling
 * materials and hides its effect children.
 */
using UnityEngine;

public class Ocean : MonoBehaviour
{
	const string ASSET_PATH = "Assets/Download/Prefabs/Models/Other/{0}.prefab";
	/// <summary>
	/// Ocean生成
	/// </summary>
	public static Ocean Create( string mdl_name )
	{
		if( string.IsNullOrEmpty( mdl_name ) ) return null;
		
		Ocean ret = null;
		// mdl_name fills the {0} slot of ASSET_PATH; the instance is placed at the world origin
		// with an Ocean component added, or null is returned if instantiation gave nothing.
		string asset_path = string.Format( ASSET_PATH, mdl_name );
		GameObject loadObj = ResourceLoader.Load( asset_path ) as GameObject;
		GameObject obj = SceneManager.Instantiate( loadObj ) as GameObject;
		if( obj )
		{
			obj.transform.position = Vector3.zero;
			ret = obj.AddComponent< Ocean >();
		}
		return ret;
	}

	public void Init( bool is_fort_battle )
	{
		if( is_fort_battle )
		{
			StopOceanScroll();
			HideOceanScrollObject();
		}
	}

	/// <summary>
	/// 海スクロールを止める
	/// </summary>
	void StopOceanScroll()
	{
		MeshRenderer[] renderers = GetComponentsInChildren<MeshRenderer>();
		foreach( MeshRenderer r in renderers )
		{
			// Reading materials gives this renderer its own material instances, so zeroing _Scroll
			// leaves the shared assets unchanged.
			Material[] mats = r.materials;
			foreach( Material m in mats )
			{
				m.SetVector( "_Scroll", Vector4.zero );
			}
		}
	}
	/// <summary>
	/// 砦ステージでは非表示にするスクロールオブジェクト
	/// </summary>
	private static readonly string[] s_scroll_objs =
	{
		"smoke",
		"fire",
		"ice"
	};
	/// <summary>
	/// 砦ステージで非表示にするスクロールオブジェクトを非表示
	/// </summary>
	void HideOceanScrollObject()
	{
		Transform[] trans = GetComponentsInChildren<Transform>();

		foreach( Transform t in trans )
		{
			foreach( string obj_name in s_scroll_objs )
			{
				// A child is hidden when its name contains any listed word as a substring; the
				// search also covers this object's own Transform.
				if( t.name.IndexOf( obj_name ) > -1 )
				{
					t.gameObject.SetActive( false );
				}
			}
		}
	}
}
