using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 関数
/// </summary>
public class BtlFunc
{
	//============================================================================
	#region Member Variable

	public static int s_attack_uniq = 0;

	public static int s_profile_lv = 0;

	public static string[] s_str_hit_tgt;
	public static string[] s_str_fly_tgt_type;
	public static string[] s_str_passive_tgt;
	public static string[] s_str_btl_ship_type;
	public static string[] s_str_btl_tgt_type;

	public static int PROFILE_LV_OFF = 0;
	public static int PROFILE_LV_CATEGORY = 1;
	public static int PROFILE_LV_CLASS = 2;
	public static int PROFILE_LV_DETAIL = 3;
	public static int PROFILE_LV_MAX = 4;

	public static List<BtlObject> s_work_btl_object_list = new List<BtlObject>();

	public static string[] s_btl_node_name = new string[] { "vector", "chest", "weapon_r", "weapon_l" };
	public static string[] s_btl_base_obj_node_name = new string[] { "_baseobj_01_", "_baseobj_02_", "_baseobj_03_", "_baseobj_04_", "_baseobj_05_" };
	public static string[] s_btl_ship_obj_node_name = new string[] {
		"_shipobj_01_", "_shipobj_02_", "_shipobj_03_", "_shipobj_04_", "_shipobj_05_",
		"_shipobj_06_", "_shipobj_07_", "_shipobj_08_", "_shipobj_09_", "_shipobj_10_",
		"_shipobj_11_", "_shipobj_12_", "_shipobj_13_", "_shipobj_14_", "_shipobj_15_",
		"_shipobj_16_", "_shipobj_17_", "_shipobj_18_", "_shipobj_19_", "_shipobj_20_",
		"_shipobj_21_", "_shipobj_22_", "_shipobj_23_", "_shipobj_24_", "_shipobj_25_",
		"_shipobj_26_", "_shipobj_27_", "_shipobj_28_", "_shipobj_29_", "_shipobj_30_",
		MastNodeConst.s_mast_node_name };
	public static string[] s_btl_cannon_node_name = new string[] {
		"_basecannon_01_", "_basecannon_02_", "_basecannon_03_", "_basecannon_04_", "_basecannon_05_",
		"_basecannon_06_", "_basecannon_07_", "_basecannon_08_", "_basecannon_09_", "_basecannon_10_",
		"_basecannon_11_", "_basecannon_12_", "_basecannon_13_", "_basecannon_14_" };
	public static string[] s_btl_ram_node_name = new string[] { "_embolum_01_" };
	public static string[] s_btl_mast_node_name = new string[] { "_mast_01_", "_mast_02_", "_mast_03_" };
	public static string[] s_btl_hero_node_name = new string[] { "_heropos_01_", "_heropos_02_", "_heropos_03_", "_heropos_04_", "_heropos_05_" };
	public static string s_btl_flag = "_common_flag_";
	public static string s_btl_ram = "_embolum_";
	public static string s_btl_grid = "_grid_";

	#endregion


	//============================================================================
	#region Static Function

	/// <summary>
	/// デバッグブレイク
	/// </summary>
	public static void DEBUG_BREAK()
	{
#if DEVELOPMENT_BUILD || UNITY_EDITOR
		Debug.Break();
#endif
	}

	/// <summary>
	/// デバッグ例外
	/// </summary>
	public static void DEBUG_EXCEPTION()
	{
		throw new GeneralException();
	}

	/// <summary>
	/// デバッグ警告
	/// </summary>
	public static void DEBUG_WARNING( string str )
	{
	}

	/// <summary>
	/// デバッグログ
	/// </summary>
	public static void DEBUG_LOG( string str )
	{
	}

	/// <summary>
	/// プロファイル開始
	/// </summary>
	public static void PROFILE_START( string str, int lv = 1 )
	{
	}

	/// <summary>
	/// プロファイル終了
	/// </summary>
	public static void PROFILE_END( int lv = 1 )
	{
	}



	/// <summary>
	/// 初期化
	/// </summary>
	public static void Init()
	{
		SetStringTable();
		s_attack_uniq = 0;
		s_profile_lv = 0;
	}


	/// <summary>
	/// 文字列の格納テーブルセット
	/// </summary>
	public static void SetStringTable()
	{
		s_str_hit_tgt = new string[101];
		s_str_fly_tgt_type = new string[87];
		s_str_passive_tgt = new string[48];
		s_str_btl_ship_type = new string[10];
		s_str_btl_tgt_type = new string[24];

		for ( int i = 0; i < 101; i++ )
		{
			HIT_TGT type = (HIT_TGT)i;
			s_str_hit_tgt[i] = type.ToString();
		}
		for ( int i = 0; i < 87; i++ )
		{
			FLY_TGT_TYPE type = (FLY_TGT_TYPE)i;
			s_str_fly_tgt_type[i] = type.ToString();
		}
		for ( int i = 0; i < 48; i++ )
		{
			PASSIVE_TGT type = (PASSIVE_TGT)i;
			s_str_passive_tgt[i] = type.ToString();
		}
		for ( int i = 0; i < 10; i++ )
		{
			BTL_SHIP_TYPE type = (BTL_SHIP_TYPE)i;
			s_str_btl_ship_type[i] = type.ToString();
		}
		for ( int i = 0; i < 24; i++ )
		{
			BTL_TGT_TYPE type = (BTL_TGT_TYPE)i;
			s_str_btl_tgt_type[i] = type.ToString();
		}
	}



	/// <summary>
	/// 当たり対象文字列取得
	/// </summary>
	public static string GetHitTgtString( HIT_TGT hit_tgt )
	{
		return s_str_hit_tgt[(int)hit_tgt];
	}
	/// <summary>
	/// 飛びデータ対象文字列取得
	/// </summary>
	public static string GetFlyTgtTypeString( FLY_TGT_TYPE fly_tgt_type )
	{
		return s_str_fly_tgt_type[(int)fly_tgt_type];
	}
	/// <summary>
	/// パッシブ対象文字列取得
	/// </summary>
	public static string GetPassiveTgtString( PASSIVE_TGT passive_tgt )
	{
		return s_str_passive_tgt[(int)passive_tgt];
	}
	/// <summary>
	/// 戦闘艦船仕様種類文字列取得
	/// </summary>
	public static string GetBtlShipTypeString( BTL_SHIP_TYPE ship_type )
	{
		return s_str_btl_ship_type[(int)ship_type];
	}
	/// <summary>
	/// 対象種類文字列取得
	/// </summary>
	public static string GetBtlTgtTypeString( BTL_TGT_TYPE tgt_type )
	{
		return s_str_btl_tgt_type[(int)tgt_type];
	}


	/// <summary>
	/// 攻撃ID取得
	/// </summary>
	public static int GetIncreaseAttackUniq()
	{
		// 最大数で増やす
		s_attack_uniq += BtlDef.ATTACK_HIT_ONE_MAX;

		return s_attack_uniq;
	}

	//========================================

	/// <summary>
	/// 数学：クランプ
	/// </summary>
	public static float Clampf( float val, float min, float max )
	{
		if ( val > max )		{ val = max; }
		else if ( val < min )	{ val = min; }
		return val;
	}
	public static int Clampi( int val, int min, int max )
	{
		if ( val > max )		{ val = max; }
		else if ( val < min )	{ val = min; }
		return val;
	}
	public static float Maxf( float val1, float val2 )
	{
		if ( val1 > val2 )	{ return val1; }
		return val2;
	}
	public static float Minf( float val1, float val2 )
	{
		if ( val1 < val2 )	{ return val1; }
		return val2;
	}

	//-----------------------------------------------------------------------------------
	// 算術関数

	/// <summary>
	/// サイン
	/// </summary>
	public static float BtlSin( float rad )
	{
		return Mathf.Sin( rad );
	}
	/// <summary>
	/// コサイン
	/// </summary>
	public static float BtlCos( float rad )
	{
		return Mathf.Cos( rad );
	}
	/// <summary>
	/// アークコサイン
	/// </summary>
	public static float BtlACos( float rad )
	{
		return Mathf.Acos( rad );
	}
	/// <summary>
	/// 平方根
	/// </summary>
	public static float BtlSqrt( float val )
	{
		return Mathf.Sqrt( val );
	}
	/// <summary>
	/// 絶対値
	/// </summary>
	public static float BtlAbsF( float val )
	{
		if ( val > 0 ) return val;
		return -val;
	}
	/// <summary>
	/// 絶対値
	/// </summary>
	public static int BtlAbsI( int val )
	{
		if ( val > 0 ) return val;
		return -val;
	}
	/// <summary>
	/// アークタンジェント
	/// </summary>
	public static float BtlATan2( float val1, float val2 )
	{
		return Mathf.Atan2( val1, val2 );
	}

	/// <summary>
	/// タンジェント
	/// </summary>
	public static float BtlTan( float val1 )
	{
		return Mathf.Tan( val1 );
	}

	//-----------------------------------------------------------------------------------


	/// <summary>
	/// RADをDEGに
	/// </summary>
	public static float RADtoDEG( float rad )
	{
		return rad * 360f / 2 / 3.141592f;
	}
	/// <summary>
	/// DEGをRADに
	/// </summary>
	public static float DEGtoRAD( float deg )
	{
		return deg * 2 * 3.141592f / 360f;
	}
	/// <summary>
	/// アフィン変換(回転)
	/// </summary>
	public static void AffineTransformation( ref float out_x, ref float out_y, float x, float y, float deg )
	{
		float rad = DEGtoRAD( deg );
		float si = BtlSin( rad );
		float co = BtlCos( rad );

		out_x = x * co - y * si;
		out_y = x * si + y * co;
	}


	//-----------------------------------------------------------------------------------
	
	
	/// <summary>
	/// ランダムシード
	/// </summary>
	public static void BTL_RAND_SEED( int seed )
	{
		// ゲーム内でUnity.Random関数を使う場合は非決定的になるので、こっちを使用して決定的にする
		UnityEngine.Random.seed = seed;
	}
	/// <summary>
	/// ランダム値取得
	/// </summary>
	public static int BTL_RAND_I()
	{
		// ゲーム内でUnity.Random関数を使う場合は非決定的になるので、こっちを使用して決定的にする
		int rand = UnityEngine.Random.Range( 0, int.MaxValue );
		return rand;
	}
	/// <summary>
	/// ランダム値取得
	/// </summary>
	public static float BTL_RAND_F( float min, float max )
	{
		return UnityEngine.Random.Range( min, max );
	}

	/// <summary>
	/// 放物運動計算：角度回転することで、任意の距離に到達する初速を計算します。(xz平面角度が分かっているときに使用)
	/// </summary>
	public static float CalcHoubutu( float speed, float ay, Vector3 my_pos, Vector3 tgt_pos )
	{
		if ( speed == 0 ) return 0;
		Vector3 tgt_ground_pos = tgt_pos;			// 対象の地面位置
		Vector3 my_ground_pos = my_pos;				// 自分の地面位置
		tgt_ground_pos.y = 0;						// 地面位置にするためY成分を消す
		my_ground_pos.y = 0;						// 地面位置にするためY成分を消す
		float ground_dist = Vector3.Distance( tgt_ground_pos, my_ground_pos );	// 地面距離
		float erapsed_time = ground_dist / speed;									// 経過時間
		float speed_y = ( tgt_pos.y - my_pos.y ) / erapsed_time - 0.5f * ay * erapsed_time;		// Y方向初速

		return speed_y;
	}
	/// <summary>
	/// 放物運動計算：x,y平面角度を垂直にして計算する(Z方向の到達時間が分かっているとき)
	/// </summary>
	public static float CalcHoubutuLockTime( out float speed, float time, float ay, Vector3 my_pos, Vector3 tgt_pos )
	{
		if ( time <= 0 ) { speed = 0; return 0; }
		Vector3 tgt_ground_pos = tgt_pos;			// 対象の地面位置
		Vector3 my_ground_pos = my_pos;				// 自分の地面位置
		tgt_ground_pos.y = 0;						// 地面位置にするためY成分を消す
		my_ground_pos.y = 0;						// 地面位置にするためY成分を消す
		float ground_dist = Vector3.Distance( tgt_ground_pos, my_ground_pos );	// 地面距離
		speed = ground_dist / time;									// 水平速度
		return ( tgt_pos.y - my_pos.y ) / time - 0.5f * ay * time;		// Y方向初速
	}
	/// <summary>
	/// 放物運動計算：y方向の初速が分かっているとき、重力をY方向に減算して、到達する対象の距離を計算する
	/// </summary>
	public static float CalcHoubutuVY( float speed_y, float ay, Vector3 tgt_pos, Vector3 my_pos )
	{
		Vector3 tgt_ground_pos = tgt_pos;			// 対象の地面位置
		Vector3 my_ground_pos = my_pos;				// 自分の地面位置
		tgt_ground_pos.y = 0;						// 地面位置にするためY成分を消す
		my_ground_pos.y = 0;						// 地面位置にするためY成分を消す

		Vector3 vec = tgt_ground_pos - my_ground_pos;// 水平面上の距離ベクトル
		float show_y = ( tgt_pos.y ) - ( my_pos.y );	// Y方向値

		float res = speed_y * speed_y + 2 * ay * show_y;
		
		float erapsed_time = 0;
		if ( res > 0 )
		{
			erapsed_time = - ( speed_y + BtlFunc.BtlSqrt( res ) ) / ay;
			
			vec.y = 0;
			
			float every_time = vec.magnitude;
			erapsed_time = every_time / erapsed_time;
		}

		return erapsed_time;
	}
	
	
	//-----------------------------------------------------------------------------------

	/// <summary>
	/// 攻撃属性を取得
	/// </summary>
	public static AD_TYPE GetOppositeAD( AD_TYPE ad )
	{
		if ( ad == AD_TYPE.ATTACK ) return AD_TYPE.DEFENSE;
		return AD_TYPE.ATTACK;
	}

	/// <summary>
	/// プレイヤータイプを取得
	/// </summary>
	public static PLAYER_TYPE GetPlayerType( int pl_idx )
	{
		if ( pl_idx == 0 ) return PLAYER_TYPE.PLAYER;
		return PLAYER_TYPE.ENEMY;
	}
	/// <summary>
	/// プレイヤータイプを取得
	/// </summary>
	public static PLAYER_TYPE GetOppositePlayerType( int pl_idx )
	{
		if ( pl_idx == 0 ) return PLAYER_TYPE.ENEMY;
		return PLAYER_TYPE.PLAYER;
	}
	/// <summary>
	/// プレイヤーか
	/// </summary>
	public static bool IsPlayer( int pl_idx )
	{
		return GetPlayerType( pl_idx ) == PLAYER_TYPE.PLAYER;
	}
	/// <summary>
	/// プレイヤー相手か
	/// </summary>
	public static bool IsEnemy( int pl_idx )
	{
		return GetPlayerType( pl_idx ) == PLAYER_TYPE.ENEMY;
	}
	
	/// <summary>
	/// 逆プレイヤーインデックスを取得
	/// </summary>
	public static int GetOppositePlIdx( int pl_idx )
	{
		if ( pl_idx == 0 ) return 1;
		return 0;
	}
	
	//-----------------------------------------------------------------------------------

	/// <summary>
	/// HPゲージ種類取得
	/// </summary>
	public static BTL_SPRITE GetHPGaugeType( int pl_idx, bool is_leader )
	{
		if ( is_leader )
		{
			return ( pl_idx == 0 ) ? BTL_SPRITE.HPGAUGE_1_ATK : BTL_SPRITE.HPGAUGE_1_DEF;
		}
		return ( pl_idx == 0 ) ? BTL_SPRITE.HPGAUGE_2_ATK : BTL_SPRITE.HPGAUGE_2_DEF;
	}

	/// <summary>
	/// 射程範囲内か
	/// </summary>
	public static bool IsInsideOfRange( Vector3 source_pos, Vector3 target_pos, float range_out, float range_in, float range_height, float range_low, float deg, float my_rot_y )
	{
		bool is_hit_deg = false;
		if ( deg < 0 )
		{
			is_hit_deg = true;
		}
		else
		{
			float tgt_deg = CalcTargetDeg( source_pos, target_pos );
			float kakudo = CalcKakudoGap( tgt_deg, my_rot_y );
			if ( BtlAbsF( kakudo ) < deg / 2 ) is_hit_deg = true;
		}

		if ( is_hit_deg )
		{
			float dx = source_pos.x - target_pos.x;
			float dy = target_pos.y - source_pos.y;			// 対象のほうが上にある
			float dz = source_pos.z - target_pos.z;

			float dist_xz = dx * dx + dz * dz;
			float range_out_pow = range_out * range_out;
			float range_in_pow = range_in * range_in;
			if ( ( dy < range_height ) && ( dy > range_low ) )
			{
				if ( ( dist_xz < range_out_pow ) || ( range_out < 0 ) )
				{
					if ( ( dist_xz >= range_in_pow ) || ( range_in <= 0 ) )
					{
						return true;
					}
				}
			}
		}
		return false;
	}
	/// <summary>
	/// UI関数：フレームから秒に変換
	/// </summary>
	public static float ChangeFrame2Sec( int frame, int base_fps )
	{
		float ratio = (float)( BtlDef.FRAME_RATE ) / (float)( base_fps );
		return ( frame / (float)( BtlDef.FRAME_RATE ) ) * ratio;
	}
	/// <summary>
	/// UI関数：秒からフレームに変換
	/// </summary>
	public static int ChangeSec2Frame( float sec, int base_fps )
	{
		float ratio = (float)( base_fps ) / (float)( BtlDef.FRAME_RATE );
		return (int)( sec * (float)( BtlDef.FRAME_RATE ) * ratio );
	}
	/// <summary>
	/// 現在のフレーム秒を取得
	/// </summary>
	public static float GetFrameTime( bool no_time_stop = false )
	{
		float time = 0;
		if ( no_time_stop )
		{
			time = GetFrameTimeConst();
		}
		else
		{
			time = BtlDef.FRAME_TIME;
		}
		return time;
	}
	/// <summary>
	/// 定数
	/// </summary>
	public static float GetFrameTimeConst()
	{
		return BtlDef.FRAME_TIME_CONST;
	}

	/// <summary>
	/// 角度を算出：xz平面
	/// </summary>
	public static float CalcTargetAngleXZ( Vector3 tgt_pos, Vector3 my_pos )
	{
		float dx = tgt_pos.x - my_pos.x;
		float dz = tgt_pos.z - my_pos.z;
		float tmp = BtlATan2( dx, dz );
		float deg = RADtoDEG( tmp );
		
		return deg;
	}


	/// <summary>
	/// 角度を算出：対象へxを上向き、xを下向きの角度
	/// </summary>
	public static float CalcTargetRotX( Vector3 tgt_pos, Vector3 my_pos )
	{
		float dx = tgt_pos.x - my_pos.x;
		float dz = tgt_pos.z - my_pos.z;
		float dy = tgt_pos.y - my_pos.y;
		float hypo = BtlSqrt( dx * dx + dz * dz );
		float tmp = BtlATan2( dy, hypo );
		float deg = -RADtoDEG( tmp );
		return deg;
	}

	/// <summary>
	/// 角度を算出：xz平面
	/// </summary>
	public static float CalcTargetAngleXZ( Vector3 d_pos )
	{
		float dx = d_pos.x;
		float dz = d_pos.z;
		float tmp = BtlATan2( dx, dz );
		float deg = RADtoDEG( tmp );
		
		return deg;
	}

	/// <summary>
	/// 位置のオフセットを算出：xz平面
	/// </summary>
	public static Vector3 CalcOffsetXZ( float deg, float len )
	{
		Vector3 ans = Vector3.zero;
		float rad = DEGtoRAD( deg );
		float si = BtlSin( rad );
		float co = BtlCos( rad );
		ans.x += len * co;
		ans.z += len * si;
		return ans;
	}

	
	/// <summary>
	/// キャラのコリジョン算出：測定するキャラ、相手のキャラ
	/// </summary>
	public static void CalcCharaCollision( CharaBase chara1, CharaBase chara2, float oidasi_ch1, float oidasi_ch2 )
	{
		if ( chara1 == null || chara2 == null ) { BtlFunc.DEBUG_BREAK(); return; }
		float r1 = chara1.m_radius;
		float r2 = chara2.m_radius;
		Vector3 pos1 = chara1.GetPosition();
		Vector3 pos2 = chara2.GetPosition();
		
		float dx = pos1.x - pos2.x;
		float dz = pos1.z - pos2.z;
		float dd = dx * dx + dz * dz;
		float rr = r1 + r2;
		float hr = rr * rr;
		
		if ( dd > 0 && dd < hr )
		{
			Vector3 dpos = pos1 - pos2;
			float len = dpos.magnitude;
			float ddx = dx / len;
			float ddz = dz / len;
			
			float now_r = rr - len;
			float oidasi_r = now_r * 0.1f;
			float oidasi_r1 = oidasi_r * oidasi_ch1;
			float oidasi_r2 = oidasi_r * oidasi_ch2;
			
			float resx1 = ddx * oidasi_r1;
			float resz1 = ddz * oidasi_r1;
			float resx2 = -ddx * oidasi_r2;
			float resz2 = -ddz * oidasi_r2;
			
			pos1.x += resx1;
			pos1.z += resz1;
			pos2.x += resx2;
			pos2.z += resz2;
			
			chara1.m_move_controller.SetPosition( pos1, false );
			chara2.m_move_controller.SetPosition( pos2, false );
		}
	}

	/// <summary>
	/// キャラのコリジョン算出：測定するキャラ、相手のキャラ
	/// </summary>
	public static void CalcCharaMonsterCollision( CharaBase chara1, Monster monster, float oidasi_ch1 )
	{
		if ( chara1 == null || monster == null ) { BtlFunc.DEBUG_BREAK(); return; }
		float r1 = chara1.m_radius;
		float r2 = monster.m_radius;
		Vector3 pos1 = chara1.GetPosition();
		Vector3 pos2 = monster.GetShipPosition();
		
		float dx = pos1.x - pos2.x;
		float dz = pos1.z - pos2.z;
		float dd = dx * dx + dz * dz;
		float rr = r1 + r2;
		float hr = rr * rr;
		
		if ( dd > 0 && dd < hr )
		{
			Vector3 dpos = pos1 - pos2;
			float len = dpos.magnitude;
			float ddx = dx / len;
			float ddz = dz / len;
			
			float now_r = rr - len;
			float oidasi_r = now_r * 0.1f;
			float oidasi_r1 = oidasi_r * oidasi_ch1;
			
			float resx1 = ddx * oidasi_r1;
			float resz1 = ddz * oidasi_r1;
			
			pos1.x += resx1;
			pos1.z += resz1;
			
			chara1.m_move_controller.SetPosition( pos1, false );
		}
	}

	/// <summary>
	/// 円と箱の当たり判定(xyのみ)
	/// </summary>
	public static bool CalcColiCircleBoxXY(
		float cx, float cy, float cr,
		float x1, float y1,
		float x2, float y2,
		float x3, float y3,
		float x4, float y4 )
	{
		// 点から点の当たり判定
		float dx = 0;
		float dy = 0;
		float d = 0;
		float cr_pow = 0;

		float[] bx = null;
		float[] by = null;

		bx = new float[] { x1, x2, x3, x4 };
		by = new float[] { y1, y2, y3, y4 };

		for ( int i = 0; i < 4; i++ )
		{
			dx = cx - bx[i];
			dy = cy - by[i];
			d = dx * dx + dy * dy;
			cr_pow = cr * cr;

			if ( d < cr_pow )
			{
				return true;
			}
		}

		// 箱の中に入っているか
		if ( ( cx >= x1 ) && ( cx <= x3 ) && ( cy <= y1 ) && ( cy >= y2 ) )
		{
			return true;
		}

		// 角度違いによる厳密な算出
		if ( ( ( y1 > cy ) && ( y2 < cy ) ) && ( BtlAbsF( x1 - cx ) < cr ) ) return true;
		if ( ( ( x2 < cx ) && ( x3 > cx ) ) && ( BtlAbsF( y2 - cy ) < cr ) ) return true;
		if ( ( ( y4 > cy ) && ( y3 < cy ) ) && ( BtlAbsF( x3 - cx ) < cr ) ) return true;
		if ( ( ( x1 < cx ) && ( x4 > cx ) ) && ( BtlAbsF( y1 - cy ) < cr ) ) return true;


		return false;
	}

	/// <summary>
	/// 吹き飛び情報
	/// </summary>
	public static void CalcHukitobiInfo(
		out float out_huki_rot_y,
		out float out_huki_kyori_rate,
		HUKI_MUKI_TYPE huki_type,
		float base_rot_y,
		UnityEngine.Vector3 tgt_pos,
		float tgt_r,
		UnityEngine.Vector3 my_pos,
		float my_r )
	{
		
		if ( huki_type == HUKI_MUKI_TYPE.CIRCLE )
		{
			CalcHukitobiInfoSub( out out_huki_rot_y, out out_huki_kyori_rate, tgt_pos, tgt_r, my_pos, my_r );
		}
		else
		{
			out_huki_rot_y = base_rot_y;
			out_huki_kyori_rate = 1.0f;
		}
	}

	/// <summary>
	/// 吹っ飛び情報詳細
	/// </summary>
	public static void CalcHukitobiInfoSub( out float out_huki_rot_y, out float out_huki_kyori_rate, UnityEngine.Vector3 tgt_pos, float tgt_r, UnityEngine.Vector3 my_pos, float my_r )
	{

		float dx = tgt_pos.x - my_pos.x;
		float dz = tgt_pos.z - my_pos.z;
		float d_len = ( dx * dx + dz * dz );						// 二乗で返す
		float tmp_huki_kyori = ( my_r + tgt_r ) * ( my_r + tgt_r );	// ふっとび比率算出に使用

		out_huki_kyori_rate = BtlFunc.BtlSqrt( d_len ) / BtlFunc.BtlSqrt( tmp_huki_kyori );
		out_huki_rot_y = BtlFunc.RADtoDEG( BtlFunc.BtlATan2( dx, dz ) );
	}


	//======================================
	// 攻撃当たり判定

	/// <summary>
	/// 攻撃当たり判定：球
	/// </summary>
	public static bool CalcAttackColiSphere( AttackHitData hit_data, Vector3 pos_attack_coli, Vector3 my_pos, float my_radius, float hit_rate )
	{
		float attack_radius = hit_data.radius * hit_rate + BtlDebugParam.DBGPRM.HIT_ADD_RADIUS;

		float dx = my_pos.x - pos_attack_coli.x;
		float dy = my_pos.y - pos_attack_coli.y;
		float dz = my_pos.z - pos_attack_coli.z;
		float dd = dx * dx + dy * dy + dz * dz;

		float rr = ( my_radius + attack_radius );
		float ra = rr * rr;

		if ( dd <= ra &&
			(   dy >= hit_data.y_min &&
				dy <= hit_data.y_max ) )
		{
			return true;
		}
		return false;
	}
	/// <summary>
	/// 攻撃当たり判定：円
	/// </summary>
	public static bool CalcAttackColiCircle( AttackHitData hit_data, Vector3 pos_attack_coli, Vector3 my_pos, float my_radius, float hit_rate )
	{
		return CalcAttackColiCircle( hit_data.radius, hit_data.y_min, hit_data.y_max, pos_attack_coli, my_pos, my_radius, hit_rate );
	}

	/// <summary>
	/// 攻撃当たり判定：円
	/// </summary>
	public static bool CalcAttackColiCircle( float atk_radius, float y_min, float y_max, Vector3 pos_attack_coli, Vector3 my_pos, float my_radius, float hit_rate )
	{
		return CalcAttackColiCircle( atk_radius, 0f, y_min, y_max, pos_attack_coli, my_pos, my_radius, hit_rate );
	}

	/// <summary>
	/// 攻撃当たり判定：円
	/// </summary>
	public static bool CalcAttackColiCircle( float range_out, float range_in, float y_min, float y_max, Vector3 pos_attack_coli, Vector3 my_pos, float my_radius, float hit_rate )
	{
		float attack_radius = range_out * hit_rate + BtlDebugParam.DBGPRM.HIT_ADD_RADIUS;
		float attack_radius_in = range_in;

		float dx = my_pos.x - pos_attack_coli.x;
		float dy = my_pos.y - pos_attack_coli.y;
		float dz = my_pos.z - pos_attack_coli.z;
		float dd = dx * dx + dz * dz;

		float rr = ( my_radius + attack_radius );
		float ra = rr * rr;

		float rr_in = ( attack_radius_in );
		float ra_in = rr_in * rr_in;

		if ( dd <= ra && dd >= ra_in &&
			( dy >= y_min &&
			  dy <= y_max ) )
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// 攻撃当たり判定：カプセル
	/// </summary>
	public static bool CalcAttackColiCapsule( float height_coli, float radius_coli, Vector3 pos_attack_coli, float rot_x, float rot_y, Vector3 my_pos, float my_radius, float y_min, float y_max, float hit_rate )
	{
		Matrix4x4 mat = Matrix4x4.identity;
		Quaternion qua = Quaternion.Euler( rot_x, rot_y, 0 );
		mat.SetTRS( Vector3.zero, qua, Vector3.one );
		Vector3 rot_vector = mat.MultiplyVector( Vector3.forward );

		// 線分的な判定を行いカプセル範囲外ならすぐに判定を返す
		Vector3 axis_vec = my_pos - pos_attack_coli;
		float axis_len = Vector3.Dot( axis_vec, rot_vector );
		float axis_height = ( height_coli + BtlDebugParam.DBGPRM.HIT_ADD_HEIGHT ) * 0.5f;
		if ( axis_len < axis_height && axis_len > -axis_height )
		{
			pos_attack_coli = pos_attack_coli + rot_vector * axis_len;

			float attack_radius = radius_coli * hit_rate + BtlDebugParam.DBGPRM.HIT_ADD_RADIUS;

			float dx = my_pos.x - pos_attack_coli.x;
			float dy = my_pos.y - pos_attack_coli.y;
			float dz = my_pos.z - pos_attack_coli.z;
			float dd = dx * dx + dz * dz;

			float rr = ( my_radius + attack_radius );
			float ra = rr * rr;

			if ( dd <= ra &&
				( dy >= y_min &&
				  dy <= y_max ) )
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// 攻撃当たり判定：矩形
	/// </summary>
	public static bool CalcAttackColiBox( AttackHitData hit_data, Vector3 pos_attack_coli, Vector3 my_pos, float my_radius, float hit_rate )
	{
		float vw = hit_data.width * hit_rate;
		float vh = hit_data.height * hit_rate;

		float x1 = pos_attack_coli.x - vw * 0.5f;
		float y1 = pos_attack_coli.z + vh * 0.5f;
		float x2 = pos_attack_coli.x - vw * 0.5f;
		float y2 = pos_attack_coli.z - vh * 0.5f;
		float x3 = pos_attack_coli.x + vw * 0.5f;
		float y3 = pos_attack_coli.z - vh * 0.5f;
		float x4 = pos_attack_coli.x + vw * 0.5f;
		float y4 = pos_attack_coli.z + vh * 0.5f;
		
		if ( ( my_pos.y >= hit_data.y_min && my_pos.y <= hit_data.y_max ) &&
			 CalcColiCircleBoxXY( my_pos.x, my_pos.z, my_radius, x1, y1, x2, y2, x3, y3, x4, y4 ) ) return true;
		
		return false;
	}
	
	/// <summary>
	/// 攻撃当たり判定
	/// </summary>
	public static bool CalcAttackColi( AttackHitData hit_data, Vector3 pos_attack_coli, Vector3 my_pos, float my_radius, float hit_rate, float my_rot_y, float rot_x )
	{
		bool b_coli = false;
		if ( hit_data.katati == ATTACK_COLI_TYPE.SPHERE ) { b_coli = CalcAttackColiSphere( hit_data, pos_attack_coli, my_pos, my_radius, hit_rate ); }
		else if ( hit_data.katati == ATTACK_COLI_TYPE.CIRCLE ) { b_coli = CalcAttackColiCircle( hit_data, pos_attack_coli, my_pos, my_radius, hit_rate ); }
		else if ( hit_data.katati == ATTACK_COLI_TYPE.CAPSULE ) { float tmpry = my_rot_y + hit_data.rot_y; b_coli = CalcAttackColiCapsule( hit_data.height, hit_data.radius, pos_attack_coli, rot_x, tmpry, my_pos, my_radius, hit_data.y_min, hit_data.y_max, hit_rate ); }
		else { b_coli = CalcAttackColiBox( hit_data, pos_attack_coli, my_pos, my_radius, hit_rate ); }	// BOX
		
		if ( b_coli ) return true;

		return false;
	}


	/// <summary>
	/// カプセル座標変換
	/// </summary>
	public static Vector3 CalcCapsulePos( Vector3 center_pos, float rot_y, float offset_dist )
	{
		Vector3 p = center_pos;
		Vector3 r = CalcOffsetXZ( rot_y, offset_dist );
		p.x += r.z;
		p.z += r.x;
		return p;
	}

	/// <summary>
	/// 角度差分を算出：二辺のうち、内側を算出する
	/// </summary>
	public static float CalcKakudoGap( float rot1, float rot2 )
	{
		float res = rot1 - rot2;
		if ( res > 180 || res < -180 )
		{
			if ( res >= 0 )
			{
				res -= 360;
			}
			else
			{
				res += 360;
			}
		}
		return res;
	}

	/// <summary>
	/// 角度を算出
	/// </summary>
	public static float CalcTargetDeg( Vector3 my_pos, Vector3 tgt_pos )
	{
		float dx = tgt_pos.x - my_pos.x;
		float dz = tgt_pos.z - my_pos.z;

		float tmp = BtlFunc.BtlATan2( dx, dz );
		return BtlFunc.RADtoDEG( tmp );
	}

	/// <summary>
	/// 角度を算出
	/// </summary>
	public static float CalcDeg( float dx, float dz )
	{
		float tmp = BtlFunc.BtlATan2( dx, dz );
		return BtlFunc.RADtoDEG( tmp );
	}

	/// <summary>
	/// 防御のダメージ軽減計算
	/// </summary>
	public static float CalcDamageCut( BTL_OBJ_TYPE atk_obj_type, PassiveParam def_psv_param )
	{
		if ( atk_obj_type == BTL_OBJ_TYPE.CHARA ) { return def_psv_param.damage_cut_chara; }
		else if ( atk_obj_type == BTL_OBJ_TYPE.SHIP_OBJ ) { return def_psv_param.damage_cut_ship; }
		else if ( atk_obj_type == BTL_OBJ_TYPE.MONSTER ) { return def_psv_param.damage_cut_monster; }
		else if ( atk_obj_type == BTL_OBJ_TYPE.MOTHER_CANNON ) { return def_psv_param.damage_cut_mother_cannon; }

		return 1.0f;
	}

	/// <summary>
	/// 防御のダメージ軽減計算(撃沈用)
	/// </summary>
	public static float CalcDamageCut_Ram( BtlObject atk_obj, PassiveParam def_psv_param )
	{
		if ( ShipObject.IsRam( atk_obj ) )
		{
			return def_psv_param.damage_cut_ram;
		}

		return 1.0f;
	}

	/// <summary>
	/// パッシブそのもののダメージ率
	/// </summary>
	public static float CalcPassiveDamageRate( BtlObject atk_obj, BtlObject def_obj )
	{
		PassiveParam atk_psv_param = atk_obj.m_passive_param;
		float ans = atk_psv_param.add_atk_rate;

		switch ( def_obj.m_obj_type )
		{
		case BTL_OBJ_TYPE.CHARA: ans *= atk_psv_param.damage_chara_rate; break;
		case BTL_OBJ_TYPE.SHIP_OBJ: ans *= atk_psv_param.damage_ship_rate; break;
		case BTL_OBJ_TYPE.MONSTER: ans *= atk_psv_param.damage_monster_rate; break;
		default: { DEBUG_BREAK(); } break;
		}

		return ans;
	}
	
	/// <summary>
	/// ヒットターゲットの攻撃率
	/// </summary>
	public static float CalcHitDamageRate( BtlObject def_obj, AttackHitData hit_data )
	{
		float ans = 1.0f;
		BTL_OBJ_TYPE def_type = def_obj.m_obj_type;

		switch( def_type ) {
		case BTL_OBJ_TYPE.CHARA:
			{
				CharaBase chara = (CharaBase)def_obj;
				UNIT_TYPE unit_type = chara.m_cl_unit_type_data.unit_type;
				if( unit_type == UNIT_TYPE.FLY ) {
					ans *= hit_data.fly_damage;
				} else {
					ans *= hit_data.unit_damage;
				}
			}
			break;

		case BTL_OBJ_TYPE.SHIP_OBJ:
			ans *= hit_data.obj_damage;
			break;

		case BTL_OBJ_TYPE.MONSTER:
			ans *= hit_data.monster_damage;
			break;

		default:
			DEBUG_BREAK();
			break;
		}

		return ans;
	}
	
	/// <summary>
	/// 攻撃力の攻撃率
	/// </summary>
	public static float CalcAttackPowerRate( BtlObject atk_obj, BtlObject def_obj )
	{
		BTL_OBJ_TYPE def_type = def_obj.m_obj_type;
		float ans = 1.0f;

		switch ( def_type )
		{
		case BTL_OBJ_TYPE.CHARA:
			{
				CharaBase def_chara = (CharaBase)def_obj;
				UNIT_TYPE unit_type = def_chara.m_cl_unit_type_data.unit_type;
				ans *= atk_obj.m_attack_power.unit_type_rate[ (int)unit_type ];
			}
			break;
		case BTL_OBJ_TYPE.SHIP_OBJ:
			ans *= atk_obj.m_attack_power.ship_obj_rate;
			break;
		case BTL_OBJ_TYPE.MONSTER:
			ans *= atk_obj.m_attack_power.monster_rate;
			break;
		}

		return ans;
	}

	/// <summary>
	/// ダメージポイントを算出
	/// </summary>
	public static int CalcDamagePoint( out bool is_critical, BtlObject atk_obj, BtlObject def_obj, AttackHitData hit_data )
	{
		BTL_OBJ_TYPE atk_type = atk_obj.m_obj_type;
		AttackParam atk_param = atk_obj.m_attack_param;
		PassiveParam atk_psv_param = atk_obj.m_passive_param;
		PassiveParam def_psv_param = def_obj.m_passive_param;

		// 色相性補正
		float attack_col_rate = BtlFunc.GetColorAttackPower( atk_obj.GetColorType(), def_obj.GetColorType() );
		float recovery_col_rate = BtlFunc.GetColorRecoveryPower( atk_obj.GetColorType(), def_obj.GetColorType() );

		int result_damgae = 0;
		is_critical = false;

		if ( hit_data.damage_type == DAMAGE_TYPE.PERCENT )
		{
			int max_hp = (int)def_obj.GetMaxHP();
			float percent_power = (float)atk_obj.GetPercentPower();	// パーセント固定ダメージは超過したものを加算しない
			float def_psv_cut_rate_ram = BtlFunc.CalcDamageCut_Ram( atk_obj, def_psv_param );	// パッシブによるダメージ軽減
			result_damgae = (int)( (float)max_hp * hit_data.damage * percent_power * def_psv_cut_rate_ram * attack_col_rate / 100.0f );
		}
		else if ( hit_data.damage_type == DAMAGE_TYPE.DIRECT )
		{
			result_damgae = hit_data.damage;
		}
		else
		{
			float target_damage_rate = CalcHitDamageRate( def_obj, hit_data );		// 攻撃ターゲットの攻撃率
			float psv_damage_rate = CalcPassiveDamageRate( atk_obj, def_obj );		// パッシブ攻撃率
			float atk_pow_rate = CalcAttackPowerRate( atk_obj, def_obj );			// 攻撃力の攻撃率
			float def_cut_rate_target = BtlFunc.CalcDamageCut( atk_type, def_psv_param );		// パッシブによるダメージ軽減(平均率)
			float def_psv_cut_rate_ram = BtlFunc.CalcDamageCut_Ram( atk_obj, def_psv_param );	// パッシブによるダメージ軽減(撃沈)
			float guard_col_rate = def_obj.GetGuardRate();							// ガード色補正
																					 
			float pow_rate = 1.0f;
			if( hit_data.damage_type == DAMAGE_TYPE.KAIHUKU ) {
				// 回復
				pow_rate = atk_param.bonus * target_damage_rate * psv_damage_rate * atk_pow_rate * recovery_col_rate;
			} else {
				// 敵
				pow_rate = atk_param.bonus * def_cut_rate_target * def_psv_cut_rate_ram * guard_col_rate * target_damage_rate * psv_damage_rate * atk_pow_rate * attack_col_rate;
			}
			
			if ( pow_rate > BtlDef.TOTAL_ATTACK_RATE_LIMIT ) { pow_rate = BtlDef.TOTAL_ATTACK_RATE_LIMIT; }

			result_damgae = (int)( hit_data.damage * atk_param.power * pow_rate );
			result_damgae += CalcRandPercent( result_damgae, hit_data.rand_percent );

			// クリティカル補正
			if ( atk_psv_param.critical > 0 )
			{
				int per_critical = (int)( atk_psv_param.critical * 100 );
				int rand = BtlFunc.BTL_RAND_I() % 100;
				if ( rand < per_critical )
				{
					result_damgae = (int)( result_damgae * BtlDef.CRITICAL_RATE );
					is_critical = true;
				}
			}

			// ダメージが負にならないように補正
			if( hit_data.damage > 0 ) {
				if ( result_damgae <= 0 ) { result_damgae = 1; }
			}
		}

		return result_damgae;
	}

	/// <summary>
	/// ランダム値を指定する最小最大値に収める
	/// </summary>
	public static int CalcRandPercent( int val, int rand_percent )
	{
		int rand_per_img = (int)( (float)val * rand_percent * 0.01f );
		int rand = 0;
		if ( rand_per_img > 0 )
		{
			rand = BtlFunc.BTL_RAND_I() % ( rand_per_img * 2 );
		}
		return rand - rand_per_img;	// -から+までの入れたいので
	}

	/// <summary>
	/// オーシャン作成
	/// </summary>
	public static Ocean CreateOcean( string mdl_name )
	{
		return Ocean.Create( mdl_name );
	}

	//-----------------------------------------------------------------------------------


	/// <summary>
	/// ゲーム速度率を計算、設定する
	/// </summary>
	public static void SetGameSpeedRate( float rate )
	{
		Time.timeScale = rate;
		BtlDef.GAME_SPEED = rate;
		BtlDef.FRAME_RATE = (int)( (float)BtlDef.BASE_FRAME_RATE / (float)BtlDef.TIME_SPEED );
		BtlDef.FRAME_TIME = 1.0f / BtlDef.FRAME_RATE;
	}
	/// <summary>
	/// ゲーム速度を止める
	/// </summary>
	public static void SetGameStop()
	{
		Time.timeScale = 0;
		BtlDef.GAME_SPEED = 0;
		BtlDef.FRAME_RATE = 100000;
		BtlDef.FRAME_TIME = 0;
	}
	/// <summary>
	/// ビルボードの角度を算出
	/// </summary>
	public static Quaternion CalcBillboard()
	{
		return Camera.main.transform.rotation * bill_qua;
	}
	private static Quaternion bill_qua = Quaternion.Euler( new Vector3( 0, 180, 0 ) );
	
	/// <summary>
	/// 速度変更
	/// </summary>
	public static void SetTimeSpeed( int speed )
	{
		if ( speed <= 0 ) { DEBUG_BREAK(); return; }
		BtlDef.TIME_SPEED = speed;
		SetGameSpeedRate( 1.0f * speed );
	}

	/// <summary>
	/// 回復対象か判定
	/// </summary>
	public static bool IsHealTarget( BTL_TGT_TYPE tgt_type )
	{
		if ( tgt_type == BTL_TGT_TYPE.HEAL ||
			 tgt_type == BTL_TGT_TYPE.HEAL_UNIT ||
			 tgt_type == BTL_TGT_TYPE.HEAL_SHIP )
		{
			return true;
		}
		return false;
	}
	
	/// <summary>
	///  攻撃対象を探し条件プレイヤーを取得
	/// </summary>
	public static int GetFindTargetPlayerIdx( int my_pl_idx, BTL_TGT_TYPE tgt_type )
	{
		if ( IsHealTarget( tgt_type ) )
		{
			return my_pl_idx;
		}
		return GetOppositePlIdx( my_pl_idx );
	}

	/// <summary>
	/// 攻撃ヒット開始終了時間の当たり判定
	/// </summary>
	public static bool IsAttackHitSec( AttackHitData hit_data, float sec )
	{
		int cur_f = ChangeSec2Frame( sec, BtlDef.EXCEL_FRAME_RATE );	// シート時間をFRAME_TIMEへ丸める
		int s_f = hit_data.start_f + BtlDebugParam.DBGPRM.HIT_ADD_START_FRAME;
		int e_f = hit_data.end_f + BtlDebugParam.DBGPRM.HIT_ADD_END_FRAME;
		
		if ( cur_f >= s_f && cur_f <= e_f ) return true;
		return false;
	}

	/// <summary>
	/// 回復・状態変化か判定
	/// </summary>
	public static bool IsHealOrStatusChange( AttackHitData hit_data )
	{
		return hit_data.damage_type == DAMAGE_TYPE.KAIHUKU || hit_data.status_change != 0;
	}

	/// <summary>
	/// マストオブジェクト判定
	/// </summary>
	public static bool IsMastObject( out int mast_idx, out int yard_idx, int ship_obj_node_idx )
	{
		mast_idx = -1;
		yard_idx = -1;
		if ( ship_obj_node_idx == 30 )
		{
			mast_idx = 0;
			yard_idx = 0;
			return true;
		}
		return false;
	}

	/// <summary>
	/// 複数ヒット時の攻撃IDを取得
	/// </summary>
	public static int GetAttackUniqHit( AttackData attack_data, int attack_uniq, int hit_idx )
	{
		if ( attack_data.multi_hit == 1 ) return attack_uniq - hit_idx;
		return attack_uniq;
	}

	/// <summary>
	/// 助っ人が友人のヒーローか判定
	/// </summary>
	public static bool IsFriendHero( int pl_idx, int ship_idx, int hero_idx )
	{
		if ( BtlFunc.GetPlayerType( pl_idx ) == PLAYER_TYPE.PLAYER && ship_idx == 0 && hero_idx > 0 )
		{
			return true;
		}
		return false;
	}	

	/// <summary>
	/// 協力者名の判定
	/// </summary>
	public static FRIEND_NAME_TYPE GetFriendNameType( SvFriendProfileData helper_data, bool friend_hero )
	{
		if ( friend_hero )
		{
			if ( helper_data != null && helper_data.status == 3 )
			{
				return FRIEND_NAME_TYPE.FRIEND;
			}
			
			return FRIEND_NAME_TYPE.HELPER;
		}
		return FRIEND_NAME_TYPE.NONE;
	}

	/// <summary>
	/// 協力者名の取得
	/// </summary>
	public static string GetFriendName( FRIEND_NAME_TYPE friend_name_type )
	{
		if ( friend_name_type == FRIEND_NAME_TYPE.FRIEND )
		{
			return Localization.Get( "BTL_LBL_FRIEND" );
		}
		
		if ( friend_name_type == FRIEND_NAME_TYPE.HELPER )
		{
			return Localization.Get( "BTL_LBL_HELPER" );
		}
		
		return string.Empty;
	}

	/// <summary>
	/// 移動当たり判定
	/// </summary>
	public static COLLISION_HIT_TYPE CalcMoveCollision( ref int out_ship_pl_idx, ref int out_ship_idx, Vector3 now_pos, Vector3 old_pos, float offset_y )
	{
		float now_y = now_pos.y + offset_y;
		float old_y = old_pos.y + offset_y;
		
		out_ship_pl_idx = -1;
		out_ship_idx = -1;
		
		if ( old_y > now_y )
		{
			// 落下時のみ衝突判定
			float ocean_height = BtlMain.GetBtlMain().GetOceanHeight();
			
			if ( old_y > ocean_height && now_y <= ocean_height )
			{
				// 海と当たり
				return COLLISION_HIT_TYPE.OCEAN;
			}
			
			if ( now_y <= ocean_height )
			{
				return COLLISION_HIT_TYPE.OCEAN;
			}
			
			for ( int i = 0; i < BtlDef.PLAYER_MAX; i++ )
			{
				BtlPlayer player = BtlMain.GetBtlMain().m_player[ i ];
				foreach ( Ship ship in player.m_ship )
				{
					if ( ship != null )
					{
						if ( ship.IsLive() )
						{
							int out_idx = ship.Grid.GetCellIndex( now_pos );
							if ( out_idx != -1 )
							{
								Vector3 cell_pos = ship.Grid.GetCellCenter( out_idx );
								if ( ship.Grid.IsShip( out_idx ) && now_y <= cell_pos.y )
								{
									out_ship_pl_idx = i;
									out_ship_idx = ship.m_index;
									return COLLISION_HIT_TYPE.SHIP;
								}
							}
						}
					}
				}
			}
		}
		
		return COLLISION_HIT_TYPE.NO_HIT;
	}

	/// <summary>
	/// 攻撃位置を算出する
	/// </summary>
	public static Vector3 CalcAttackPosition( BtlObject tgt_obj, ATK_TGT atk_tgt, AttackHitData hit_data, Vector3 base_pos, float rot_y )
	{
		Vector3 pos_attack_coli = Vector3.zero;
		pos_attack_coli.Set( hit_data.off_x + BtlDebugParam.DBGPRM.HIT_ADD_OFS_X, hit_data.off_y + BtlDebugParam.DBGPRM.HIT_ADD_OFS_Y, hit_data.off_z + BtlDebugParam.DBGPRM.HIT_ADD_OFS_Z );
		Quaternion qua = Quaternion.Euler( 0, rot_y, 0 );
		Matrix4x4 rot_coli = Matrix4x4.identity;
		
		Matrix4x4 mat_off = Matrix4x4.TRS( pos_attack_coli, Quaternion.identity, Vector3.one );
		Matrix4x4 mat_pos = Matrix4x4.TRS( base_pos, qua, Vector3.one );
		rot_coli = mat_pos * mat_off;
		
		pos_attack_coli = rot_coli.GetColumn( 3 );
		
		if ( atk_tgt == ATK_TGT.AREA_TARGET || atk_tgt == ATK_TGT.AREA_TARGET_EXCEPT_MYSELF )
		{
			// ターゲット一定判定の場合は、ターゲットを優先
			if ( tgt_obj != null )
			{
				pos_attack_coli = tgt_obj.GetPosition();
			}
		}
		return pos_attack_coli;
	}

	/// <summary>
	/// 描画位置を算出する
	/// </summary>
	public static Vector3 CalcSkillDrawPosition( BtlObject tgt_obj, SKILL_ATTACK_RANGE_TYPE type, AttackHitData hit_data, Vector3 base_pos, float rot_y )
	{
		Vector3 pos_attack_coli = Vector3.zero;
		pos_attack_coli.Set( hit_data.off_x + BtlDebugParam.DBGPRM.HIT_ADD_OFS_X, hit_data.off_y + BtlDebugParam.DBGPRM.HIT_ADD_OFS_Y, hit_data.off_z + BtlDebugParam.DBGPRM.HIT_ADD_OFS_Z );
		Quaternion qua = Quaternion.Euler( 0, rot_y, 0 );
		Matrix4x4 rot_coli = Matrix4x4.identity;
		
		Matrix4x4 mat_off = Matrix4x4.TRS( pos_attack_coli, Quaternion.identity, Vector3.one );
		Matrix4x4 mat_pos = Matrix4x4.TRS( base_pos, qua, Vector3.one );
		rot_coli = mat_pos * mat_off;
		
		pos_attack_coli = rot_coli.GetColumn( 3 );
		
		if ( type == SKILL_ATTACK_RANGE_TYPE.CIRCLE_HIT_TARGET ||
			 type == SKILL_ATTACK_RANGE_TYPE.CIRCLE_RANGE_TARGET )
		{
			// ターゲット一定判定の場合は、ターゲットを優先
			if ( tgt_obj != null )
			{
				pos_attack_coli = tgt_obj.GetPosition();
			}
		}
		return pos_attack_coli;
	}

	/// <summary>
	/// 色補正取得(攻撃側)
	/// </summary>
	public static float GetColorAttackPower( ColorTypeDef atk_col, ColorTypeDef def_col )
	{
		ColorTypeData data = DataTableManager.GetData<ColorTypeData>( (int)atk_col );
		if ( data == null ) return 1;
		if ( def_col >=0 && (int)def_col < data.attack_power.Length )
		{
			return data.attack_power[ (int)def_col ];
		}
		DEBUG_BREAK(); return 1;
	}

	/// <summary>
	/// 色補正取得(回復側)
	/// </summary>
	public static float GetColorRecoveryPower( ColorTypeDef atk_col, ColorTypeDef def_col )
	{
		ColorTypeData data = DataTableManager.GetData<ColorTypeData>( (int)atk_col );
		if ( data == null ) return 1;
		if ( def_col >= 0 && (int)def_col < data.recovery_power.Length )
		{
			return data.recovery_power[(int)def_col];
		}
		DEBUG_BREAK();
		return 1;
	}

	/// <summary>
	/// 航空対象：相手・指定UNIT軍/指定色UNIT軍がランダム開始か
	/// </summary>
	public static bool IsFlyTgtTypeRandom( FLY_TGT_TYPE tgt_type )
	{
		switch ( tgt_type )
		{
		case FLY_TGT_TYPE.RANDOM:

		case FLY_TGT_TYPE.RANDOM_MIKATA:
		case FLY_TGT_TYPE.RANDOM_MIKATA_GREEN:
		case FLY_TGT_TYPE.RANDOM_MIKATA_BLUE:
		case FLY_TGT_TYPE.RANDOM_MIKATA_RED:
		case FLY_TGT_TYPE.RANDOM_MIKATA_WHITE:

		case FLY_TGT_TYPE.RANDOM_MIKATA_CHARA:
		case FLY_TGT_TYPE.RANDOM_MIKATA_CHARA_GREEN:
		case FLY_TGT_TYPE.RANDOM_MIKATA_CHARA_BLUE:
		case FLY_TGT_TYPE.RANDOM_MIKATA_CHARA_RED:
		case FLY_TGT_TYPE.RANDOM_MIKATA_CHARA_WHITE:

		case FLY_TGT_TYPE.RANDOM_MIKATA_SHIPOBJ:
		case FLY_TGT_TYPE.RANDOM_MIKATA_SHIPOBJ_GREEN:
		case FLY_TGT_TYPE.RANDOM_MIKATA_SHIPOBJ_BLUE:
		case FLY_TGT_TYPE.RANDOM_MIKATA_SHIPOBJ_RED:
		case FLY_TGT_TYPE.RANDOM_MIKATA_SHIPOBJ_WHITE:

		case FLY_TGT_TYPE.RANDOM_TEKI:
		case FLY_TGT_TYPE.RANDOM_TEKI_GREEN:
		case FLY_TGT_TYPE.RANDOM_TEKI_BLUE:
		case FLY_TGT_TYPE.RANDOM_TEKI_RED:
		case FLY_TGT_TYPE.RANDOM_TEKI_WHITE:

		case FLY_TGT_TYPE.RANDOM_TEKI_CHARA:
		case FLY_TGT_TYPE.RANDOM_TEKI_CHARA_GREEN:
		case FLY_TGT_TYPE.RANDOM_TEKI_CHARA_BLUE:
		case FLY_TGT_TYPE.RANDOM_TEKI_CHARA_RED:
		case FLY_TGT_TYPE.RANDOM_TEKI_CHARA_WHITE:

		case FLY_TGT_TYPE.RANDOM_TEKI_SHIPOBJ:
		case FLY_TGT_TYPE.RANDOM_TEKI_SHIPOBJ_GREEN:
		case FLY_TGT_TYPE.RANDOM_TEKI_SHIPOBJ_BLUE:
		case FLY_TGT_TYPE.RANDOM_TEKI_SHIPOBJ_RED:
		case FLY_TGT_TYPE.RANDOM_TEKI_SHIPOBJ_WHITE:
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// 航空対象：相手・指定UNIT軍/指定色UNIT軍が全軍か
	/// </summary>
	public static bool IsFlyTgtTypeAll( FLY_TGT_TYPE tgt_type )
	{
		switch ( tgt_type )
		{
		case FLY_TGT_TYPE.ALL:

		case FLY_TGT_TYPE.ALL_MIKATA:
		case FLY_TGT_TYPE.ALL_MIKATA_GREEN:
		case FLY_TGT_TYPE.ALL_MIKATA_BLUE:
		case FLY_TGT_TYPE.ALL_MIKATA_RED:
		case FLY_TGT_TYPE.ALL_MIKATA_WHITE:

		case FLY_TGT_TYPE.ALL_MIKATA_CHARA:
		case FLY_TGT_TYPE.ALL_MIKATA_CHARA_GREEN:
		case FLY_TGT_TYPE.ALL_MIKATA_CHARA_BLUE:
		case FLY_TGT_TYPE.ALL_MIKATA_CHARA_RED:
		case FLY_TGT_TYPE.ALL_MIKATA_CHARA_WHITE:

		case FLY_TGT_TYPE.ALL_MIKATA_SHIPOBJ:
		case FLY_TGT_TYPE.ALL_MIKATA_SHIPOBJ_GREEN:
		case FLY_TGT_TYPE.ALL_MIKATA_SHIPOBJ_BLUE:
		case FLY_TGT_TYPE.ALL_MIKATA_SHIPOBJ_RED:
		case FLY_TGT_TYPE.ALL_MIKATA_SHIPOBJ_WHITE:
		
		case FLY_TGT_TYPE.ALL_TEKI:
		case FLY_TGT_TYPE.ALL_TEKI_GREEN:
		case FLY_TGT_TYPE.ALL_TEKI_BLUE:
		case FLY_TGT_TYPE.ALL_TEKI_RED:
		case FLY_TGT_TYPE.ALL_TEKI_WHITE:
		
		case FLY_TGT_TYPE.ALL_TEKI_CHARA:
		case FLY_TGT_TYPE.ALL_TEKI_CHARA_GREEN:
		case FLY_TGT_TYPE.ALL_TEKI_CHARA_BLUE:
		case FLY_TGT_TYPE.ALL_TEKI_CHARA_RED:
		case FLY_TGT_TYPE.ALL_TEKI_CHARA_WHITE:

		case FLY_TGT_TYPE.ALL_TEKI_SHIPOBJ:
		case FLY_TGT_TYPE.ALL_TEKI_SHIPOBJ_GREEN:
		case FLY_TGT_TYPE.ALL_TEKI_SHIPOBJ_BLUE:
		case FLY_TGT_TYPE.ALL_TEKI_SHIPOBJ_RED:
		case FLY_TGT_TYPE.ALL_TEKI_SHIPOBJ_WHITE:
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// スキル攻撃用当たり判定か
	/// </summary>
	public static bool IsSkillAttackRangeTypeHit( SKILL_ATTACK_RANGE_TYPE tgt_type )
	{
		switch ( tgt_type )
		{
		case SKILL_ATTACK_RANGE_TYPE.NONE_HIT:
		case SKILL_ATTACK_RANGE_TYPE.CIRCLE_HIT:
		case SKILL_ATTACK_RANGE_TYPE.CIRCLE_HIT_TARGET:
		case SKILL_ATTACK_RANGE_TYPE.LINE_HIT:
			return true;
		}
		return false;
	}

	/// <summary>
	/// スキル攻撃用効果発動範囲か
	/// </summary>
	public static bool IsSkillAttackRangeTypeRange( SKILL_ATTACK_RANGE_TYPE tgt_type )
	{
		switch ( tgt_type )
		{
		case SKILL_ATTACK_RANGE_TYPE.NONE_RANGE:
		case SKILL_ATTACK_RANGE_TYPE.CIRCLE_RANGE:
		case SKILL_ATTACK_RANGE_TYPE.CIRCLE_RANGE_TARGET:
		case SKILL_ATTACK_RANGE_TYPE.LINE_RANGE:
		case SKILL_ATTACK_RANGE_TYPE.LINE_RANGE_XZ:
		case SKILL_ATTACK_RANGE_TYPE.LINE_RANGE_GRAD:
		case SKILL_ATTACK_RANGE_TYPE.LINE_RANGE_GRAD_XZ:
			return true;
		}
		return false;
	}

	/// <summary>
	/// ターゲットオブジェクトの数をカウント
	/// </summary>
	public static int CalcTargetObjectCount( BtlObject[] tgt_objects )
	{
		int ans = 0;

		if ( tgt_objects == null ) return ans;
		
		for ( int i = 0; i < tgt_objects.Length; i++ )
		{
			if ( tgt_objects[i] != null )
			{
				ans++;
			}
		}
		return ans;
	}

	/// <summary>
	/// 百分率に変換
	/// </summary>
	public static int ToPercentage(float value, float coef=1f) {
		return (int)Mathf.Round(value * coef * 100f);
	}
	
	public static bool IsShipObjectHadWeapon( BtlObject obj ) {
		if( obj is ShipObject ) {
			ShipObject shipObject = (ShipObject)obj;
			if( shipObject.m_cl_ship_obj_data.weapon_id <= 0 ) return false;
		}
		return true;
	}

	#endregion
}
