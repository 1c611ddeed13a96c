/*
 * Reflection and scene helpers for tests. The generic methods read, write and invoke fields and
 * methods looked up on type T, private ones included. The rest build or tear down a minimal battle
 * scene, parse sample JSON into game data, find objects and simulate NGUI clicks.
 * CreateTestBtlMain and DestroyTestBtlMain form a pair, and the second reads what the first
 * stored. TmpBtlDef and TmpSimDef snapshot the public fields of BtlDef and SimDef and write them
 * back to undo test changes.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Reflection;
using System.Linq;
using System.Text;

public class TestUtil
{
	/// <summary>
	/// プライベートメンバーにアクセスするために
	/// 値を取得するメソッド
	/// </summary>
	public static object GetValue<T>( object instance, string field_name )
	{
		return _GetValue<T>( instance, field_name, BindingFlags.GetField | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance );
	}

	public static object GetStaticValue<T>( string field_name )
	{
		return _GetValue<T>( null, field_name, BindingFlags.GetField | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static );
	}

	private static object _GetValue<T>( object instance, string field_name, BindingFlags binding_flags )
	{
		var value_type = typeof( T );
		// Fields are looked up on T, not on the instance's runtime type, so a private field
		// declared in a base class of T is not found. An unknown name leaves field_info null, and
		// the next call then throws.
		var field_info = value_type.GetField( field_name, binding_flags );

		return field_info.GetValue( instance );
	}

	/// <summary>
	/// プライベートメンバーにアクセスするために
	/// 値を設定するメソッド
	/// </summary>
	public static void SetValue<T>( object instance, string field_name, object value )
	{
		_SetValue<T>( instance, field_name, value, BindingFlags.SetField | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance );
	}

	public static void SetStaticValue<T>( string field_name, object value )
	{
		_SetValue<T>( null, field_name, value, BindingFlags.SetField | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static );
	}

	private static void _SetValue<T>( object instance, string field_name, object value, BindingFlags binding_flags )
	{
		var value_type = typeof( T );
		var field_info = value_type.GetField( field_name, binding_flags );
		// Uses the same lookup rules as reading; value must be assignable to the field's type.
		field_info.SetValue( instance, value );
	}

	/// <summary>
	/// プライベートメソッドを呼んで
	/// 戻り値を取得するメソッド
	/// </summary>
	public static object Invoke<T>( object instance, string function_name, params object[] args )
	{
		return _Invoke<T>( instance, function_name, args, BindingFlags.InvokeMethod | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance );
	}

	public static object InvokeStatic<T>( string function_name, params object[] args )
	{
		return _Invoke<T>( null, function_name, args, BindingFlags.InvokeMethod | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static );
	}

	private static object _Invoke<T>( object instance, string function_name, object[] args, BindingFlags binding_flags )
	{
		var value_type = typeof( T );
		// InvokeMember picks the overload that matches args through the default binder and returns
		// the method's result, or null for a void method.
		return value_type.InvokeMember( function_name, binding_flags, null, instance, args );
	}

	/// <summary>
	/// プライベートメソッドにアクセスするために
	/// デリゲートを取得する
	/// </summary>
	public static Delegate GetMethodAsDelegate<T>( Type delegate_type, object instance, string function_name )
	{
		var value_type = typeof( T );
		// GetMethod by name alone throws when T has several overloads of that name; delegate_type
		// must match the chosen method's signature.
		var method_info = value_type.GetMethod( function_name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance );
		return Delegate.CreateDelegate( delegate_type, instance, method_info );
	}

	public static float RoundFloat( float value, int digit = -2 )
	{
		// digit is the decimal exponent to round at. With -2, two decimals are kept: 1.236 becomes
		// 123.6, then 124, then 1.24. With 1, the value is rounded to tens: 123 becomes 12.3, then
		// 12, then 120.
		var tmp0 = value * Mathf.Pow( 10f, -digit );
		var tmp1 = Mathf.Round( tmp0 );
		var tmp2 = tmp1 * Mathf.Pow( 10f, digit );

		return tmp2;
	}

	public static Vector3 RoundFloat( Vector3 value, int digit = -2 )
	{
		return new Vector3(
			RoundFloat( value.x, digit ),
			RoundFloat( value.y, digit ),
			RoundFloat( value.z, digit ) );
	}

	public static bool FieldEqual<T>( T self, T to, params string[] ignore )
		where T : class
	{
		if ( self != null && to != null )
		{
			var type = typeof( T );
			var ignore_list = new List<string>( ignore );

			var fields = type.GetFields( BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance );
			foreach ( var field in fields )
			{
				// 除外フィールド
				if ( ignore_list.Contains( field.Name ) )
				{
					continue;
				}

				var val1 = field.GetValue( self );
				var val2 = field.GetValue( to );

				// Boxed values are compared by reference first, which passes identical references
				// and two nulls. Otherwise Equals decides, and a null on the first side against a
				// non-null one fails.
				if ( val1 != val2 )
				{
					if ( val1 == null || !val1.Equals( val2 ) )
					{
						return false;
					}
				}
			}

			return true;
		}

		// If either argument is null, the result is true only when both are null.
		return self == to;
	}

	public static void CreateTestBtlMain()
	{
		int ship_num = 1;
		int u_num = 1;

		var battle_prefab = Resources.Load<GameObject>( "Prefabs/Scenes/battle" );
		var battle_obj = SceneManager.Instantiate( battle_prefab ) as GameObject;
		var add_btl_main = battle_obj.GetComponent<BtlMain>();
		// Stores the new BtlMain in its private static s_battle_main field before GetBtlMain is
		// called below.
		SetStaticValue<BtlMain>( "s_battle_main", add_btl_main );

		BtlMain.GetBtlMain().m_btl_world = new GameObject( "btl_world" );

		// battle_addの初期化
		// OCEAN
		var add_ocean = BtlFunc.CreateOcean( "_other_rtsarea_ocean_01_01_" );
		// The ocean is created by name and assigned to BtlMain's private m_ocean, which
		// DestroyTestBtlMain later reads to remove it.
		SetValue<BtlMain>( add_btl_main, "m_ocean", add_ocean );

		// FLY_FORWARD
		var fly_manager = battle_obj.AddComponent<FlyManager>();
		fly_manager.Load();
		add_btl_main.m_fly_manager = fly_manager;

		// SPRITE_FORWARD
		var add_sprite_manager = add_btl_main.GetComponentInChildren( typeof( BtlSpriteManager ) ) as BtlSpriteManager;
		add_sprite_manager.Load();

		add_btl_main.m_sprite_manager = add_sprite_manager;

		// spriteの処理;
		{
			// TARGET_MARK
			var target_mark_mgr = add_btl_main.gameObject.AddComponent<BtlTargetMarkManager>();
			SetValue<BtlSpriteManager>( add_sprite_manager, "m_target_mark_mgr", target_mark_mgr );

			var target_mark_array = new BtlTargetMark[ 1 ];
			target_mark_array[ 0 ] = add_btl_main.gameObject.AddComponent<BtlTargetMark>();
			SetValue<BtlTargetMarkManager>( target_mark_mgr, "m_target_mark", target_mark_array );
		}
		// データの初期化
		{
			// Two players are created: index 0 attacks and index 1 defends. Each gets ship_num
			// ship slots and u_num soldier slots, left null, and a ShipManager built with its
			// index and true only for the attacker.
			add_btl_main.m_player = new BtlPlayer[ 2 ];

			// 攻撃プレイヤー
			{
				add_btl_main.m_player[ 0 ] = new BtlPlayer( 0 );
				add_btl_main.m_player[ 0 ].m_ad = AD_TYPE.ATTACK;
				add_btl_main.m_player[ 0 ].m_index = 0;
				add_btl_main.m_player[ 0 ].m_ship = new Ship[ ship_num ];
				add_btl_main.m_player[ 0 ].m_soldier = new CharaBase[ u_num ];
				add_btl_main.m_player[ 0 ].m_ship_manager = new ShipManager( 0, true );
			}

			// ディフェンスプレイヤー
			{
				add_btl_main.m_player[ 1 ] = new BtlPlayer( 1 );
				add_btl_main.m_player[ 1 ].m_ad = AD_TYPE.DEFENSE;
				add_btl_main.m_player[ 1 ].m_index = 1;
				add_btl_main.m_player[ 1 ].m_ship = new Ship[ ship_num ];
				add_btl_main.m_player[ 1 ].m_soldier = new CharaBase[ u_num ];
				add_btl_main.m_player[ 1 ].m_ship_manager = new ShipManager( 1, false );
			}
		}
	}

	public static void DestroyTestBtlMain()
	{
		// Removes the ocean and the world object first, while BtlMain is still reachable, then the
		// BtlMain object itself. DestroyImmediate removes them at once rather than at frame end.
		var ocean = (Ocean)GetValue<BtlMain>( BtlMain.GetBtlMain(), "m_ocean" );
		GameObject.DestroyImmediate( ocean.gameObject );

		var btl_world = BtlMain.GetBtlMain().m_btl_world;
		GameObject.DestroyImmediate( btl_world );

		GameObject.DestroyImmediate( BtlMain.GetBtlMain().gameObject );
	}

	/// <summary>
	/// テストケース用にassetの
	/// jsonを解析して返す
	/// </summary>
	private static Dictionary<string, object> ParseJSONFromFile( string path )
	{
		// A missing asset leaves asset null, and the next line throws.
		var asset = Resources.LoadAssetAtPath<TextAsset>( path );
		var data = new ServerSimpleJSON( asset.text, true );
		return data.parse();
	}

	/// <summary>
	/// UserDataのjsonファイルからデータ作成して返す
	/// </summary>
	public static UserData CreateUserDataFromJSON( string path )
	{
		var sb = new StringBuilder();
		var user_data = new UserData();
		ServerResponseParseHelper.ParseStruct_UserData( ParseJSONFromFile( path ), "user_data", ref user_data, ref sb );
		return user_data;
	}

	public static UserData CreateUserDataFromJSON()
	{
		return CreateUserDataFromJSON( "Assets/Editor/TestCase/JSON/UserData_sample.json" );
	}

	/// <summary>
	/// BaseDataのjsonファイルからデータ作成して返す
	/// </summary>
	public static BaseData CreateBaseDataFromJSON( string path )
	{
		var sb = new StringBuilder();
		var base_data = new BaseData();
		ServerResponseParseHelper.ParseStruct_BaseData( ParseJSONFromFile( path ), "basedata", ref base_data, ref sb );
		return base_data;
	}

	public static BaseData CreateBaseDataFromJSON()
	{
		return CreateBaseDataFromJSON( "Assets/Editor/TestCase/JSON/BaseData_sample.json" );
	}

	/// <summary>
	/// UserDataResponseのjsonファイルからデータ作成して返す
	/// </summary>
	public static GameGetUserDataResponse CreateUserDataResponseFromJSON( string path )
	{
		var response = new GameGetUserDataResponse();
		// ParseResponse returns an enumerator; draining it with MoveNext runs every parse step
		// synchronously, without a coroutine.
		var enumerator = response.ParseResponse( ParseJSONFromFile( path ) );
		while ( enumerator.MoveNext() ) { };
		return response;
	}

	/// <summary>
	/// gameGetScoutLineupResponseのjsonファイルからデータ作成して返す
	/// </summary>
	public static GameGetUserScoutLineupResponse CreateScoutLineupFromJSON( string path )
	{
		var response = new GameGetUserScoutLineupResponse();
		var enumerator = response.ParseResponse( ParseJSONFromFile( path ) );
		while ( enumerator.MoveNext() ) { };
		return response;
	}

	/// <summary>
	/// 指定したオブジェクトの子供から名前指定して、
	/// 非アクティブなものも含めてオブジェクトを返す
	/// </summary>
	public static GameObject FindObjectWithName( GameObject go, string name )
	{
		// The true argument includes inactive children. The result also contains go's own
		// Transform, so go itself can match, and the first match in hierarchy order wins.
		var components = go.GetComponentsInChildren<Transform>( true );
		foreach ( var component in components )
		{
			if ( component.name == name )
			{
				return component.gameObject;
			}
		}

		return null;
	}

	/// <summary>
	/// world 座標に対してクリックする
	/// </summary>
	/// <param name="position">クリック先の world 座標</param>
	/// <returns>クリックした対象を返す</returns>
	public static GameObject TryClick( Vector3 position )
	{
		var screen_pos = UICamera.mainCamera.WorldToScreenPoint( position );
		var ui_camera = UICamera.mainCamera.GetComponent<UICamera>();
		// No click is simulated when the UI camera accepts neither mouse nor touch input.
		if ( !ui_camera.useMouse && !ui_camera.useTouch )
		{
			return null;
		}

		RaycastHit hit;
		// Falls back to the fall-through object, such as EditCamera when it has a tap manager,
		// when the ray hits no collider.
		var target = UICamera.fallThrough;
		if ( UICamera.Raycast( screen_pos, out hit ) )
		{
			target = hit.collider.gameObject;
		}

		if ( target == null )
		{
			return null;
		}

		// Builds a synthetic touch whose pressed, dragged and current targets are all the hit
		// object, so the release counts as happening on the object that was pressed. ProcessTouch
		// then runs with the press flag false and the release flag true, so only release handling,
		// including the click, takes place.
		UICamera.currentTouch = new UICamera.MouseOrTouch();
		UICamera.currentTouch.pressed = target;
		UICamera.currentTouch.dragged = target;
		UICamera.currentTouch.current = target;
		UICamera.currentTouch.pos = screen_pos;
		UICamera.currentTouch.clickNotification = UICamera.ClickNotification.Always;

		ui_camera.ProcessTouch( false, true );

		return target;
	}

	/// <summary>
	/// screen 座標に対してクリックする
	/// </summary>
	/// <param name="screen_position">クリック先の screen 座標</param>
	/// <returns>クリックした対象を返す</returns>
	public static GameObject TryClick( Vector2 screen_position )
	{
		// The Vector2 is widened with z 0, and the world point is turned back into screen space by
		// the overload above.
		var position = UICamera.mainCamera.ScreenToWorldPoint( screen_position );
		return TryClick( position );
	}
}

public class TmpBtlDef
{
	public Dictionary<string, object> default_data;

	public TmpBtlDef()
	{
		default_data = new Dictionary<string, object>();
		// Reads each public field of BtlDef with a null target, so the snapshot holds their values
		// at construction.
		foreach ( FieldInfo field_info in typeof( BtlDef ).GetFields() )
		{
			default_data.Add( field_info.Name, field_info.GetValue( null ) );
		}
	}

	/// <summary>
	/// Writes every saved value back through TestUtil.SetStaticValue, undoing changes that tests
	/// made to BtlDef after the snapshot.
	/// </summary>
	public void RestoreInitValueBtlDef()
	{
		foreach ( KeyValuePair<string, object> data in default_data )
		{
			TestUtil.SetStaticValue<BtlDef>( data.Key, data.Value );
		}
	}
}

public class TmpSimDef
{
	public Dictionary<string, object> default_data;

	public TmpSimDef()
	{
		default_data = new Dictionary<string, object>();
		foreach ( FieldInfo field_info in typeof( SimDef ).GetFields() )
		{
			default_data.Add( field_info.Name, field_info.GetValue( null ) );
		}
	}

	/// <summary>
	/// The same restore as for BtlDef, applied to SimDef.
	/// </summary>
	public void RestoreInitValueSimDef()
	{
		foreach ( KeyValuePair<string, object> data in default_data )
		{
			TestUtil.SetStaticValue<SimDef>( data.Key, data.Value );
		}
	}
}
