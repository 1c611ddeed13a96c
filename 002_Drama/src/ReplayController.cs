/*
 * Records battle input as fixed-size ReplayCommand slots and looks them up again by frame and type
 * during a replay. Commands are appended in order into 100 slots. A static work array of the same
 * size outlives the controller, and SaveReplayWork and LoadReplayWork copy every slot to and from
 * it. Load must be called before Init or any other use, since it creates the buffers.
 */
using UnityEngine;

/// <summary>
/// コマンド
/// </summary>
[System.Serializable]
public class ReplayCommand
{
	//パラメータ定数
	public const int TMP_IDX_MAX = 3;
	
	//パラメータ
	public int frame;				//記録フレーム
	public REPLAY_CMD_TYPE cmd_type;	//指示コマンド
	/// <summary>
	/// Holds TMP_IDX_MAX values whose meaning depends on cmd_type; after Init each is -1 until set.
	/// </summary>
	public int[] tmp_idx;		//可変長パラメータ
	public Vector3 tmp_pos;			//可変長パラメータ
	public Vector3 tmp_pos_2;		//可変長パラメータ

	//コンストラクタ
	public ReplayCommand()
	{
		tmp_idx = new int [ TMP_IDX_MAX ];
	}

	//初期化処理
	public void Init()
	{
		// frame -1 marks an empty slot, which SearchCommand treats as the end of the recorded
		// list.
		frame = -1;
		cmd_type = REPLAY_CMD_TYPE.NONE;
		tmp_pos = Vector3.zero;
		tmp_pos_2 = Vector3.zero;
		for( int i = 0; i < TMP_IDX_MAX ; i++ )
		{
			tmp_idx[ i ] = -1;
		}
	}

	//設定があるか
	public bool IsSetup()
	{
		if( cmd_type != REPLAY_CMD_TYPE.NONE ) return true;
		return false;
	}

	//コピー処理
	public void Copy( ReplayCommand cmd )
	{
		frame = cmd.frame;
		cmd_type = cmd.cmd_type;
		// Copies cmd.tmp_idx.Length values, so the source array must not be longer than this one.
		System.Array.Copy( cmd.tmp_idx , 0 , tmp_idx , 0 , cmd.tmp_idx.Length );
		tmp_pos = cmd.tmp_pos;
		tmp_pos_2 = cmd.tmp_pos_2;
	}
}

/// <summary>
/// コマンド制御クラス
/// </summary>
public class ReplayController : MonoBehaviour 
{
	// 静的変数 
	public const int COMMAND_COUNT = 100;					//コマンドの個数
	/// <summary>
	/// Shared by all controllers; created once and kept, so its contents persist after a controller
	/// is destroyed.
	/// </summary>
	public static ReplayCommand[] s_command_work = null;	//BtlReplayDataにあるReplayCommandに設定するワーク

	//メンバ変数
	[SerializeField] private ReplayCommand[] m_command;		//コマンドバッファ
	[SerializeField] private int m_count;					//追加した個数
	[SerializeField] private REPLAY_MODE m_mode;			//どのモードを更新しているか

	//static 関数
	/// <summary>
	/// 静的変数の実体化
	/// </summary>
	public static void CreateReplayCommandWork()
	{
		if( s_command_work == null )
		{
			s_command_work = new ReplayCommand[ COMMAND_COUNT ];
			for( int i = 0; i < s_command_work.Length; i++ )
			{
				s_command_work[ i ] = new ReplayCommand();
			}
		}
	}
	//読み込み、初期化
	public void Load()
	{
		//静的変数の実体化
		CreateReplayCommandWork();

		//コマンドの配列を準備
		m_command = new ReplayCommand[ COMMAND_COUNT ];
		for( int i = 0; i < m_command.Length; i++ )
		{
			m_command[ i ] = new ReplayCommand();
		}
	}

	//初期化処理
	public void Init()
	{
		//コマンドの追加数
		m_count = 0;
		//更新モード
		m_mode = REPLAY_MODE.NONE;

		for( int i = 0; i < m_command.Length; i++ )
		{
			m_command[ i ].Init();
		}
	}

	//コマンドの設定
	public void SetCommand( int frame , REPLAY_CMD_TYPE cmd_type , int[] idxs , Vector3 pos )
	{
		// Writes the next free slot; when all 100 are used the command is dropped after a debug
		// break. idxs must hold at least TMP_IDX_MAX values.
		if( m_count >= COMMAND_COUNT )
		{
			BtlFunc.DEBUG_BREAK();
			return;
		}
		// Nothing is recorded while a replay plays.
		if( m_mode == REPLAY_MODE.REPLAY )
		{
			BtlFunc.DEBUG_BREAK();
			return;
		}

		m_command[ m_count ].frame = frame;
		m_command[ m_count ].cmd_type = cmd_type;
		m_command[ m_count ].tmp_pos = pos;
		for( int i = 0; i < ReplayCommand.TMP_IDX_MAX ; i++ )
		{
			m_command[ m_count ].tmp_idx[ i ] = idxs[ i ];
		}
		
		m_count++;
	}
	//リプレイコマンドを指定して追加
	public void SetCommand( ReplayCommand command )
	{
		if( m_count >= COMMAND_COUNT )
		{
			BtlFunc.DEBUG_BREAK();
			return;
		}
		
		//生成されている間はセットしない
		if( m_mode == REPLAY_MODE.REPLAY )
		{
			BtlFunc.DEBUG_BREAK();
			return;
		}

		//コマンドをコピー
		m_command[ m_count ].Copy( command );
		m_count++;
	}

	//リプレイモードのセット
	public void SetReplayMode( REPLAY_MODE mode )
	{
		m_mode = mode;
	}
	
	//リプレイモードの取得
	public REPLAY_MODE GetReplayMode( )
	{
		return m_mode;
	}

	//BtlReplayDataにあるReplayCommandに設定するワークに転送
	public void SaveReplayWork()
	{
		//コマンドをリプレイワークに保存
		for( int i = 0; i < m_command.Length; i++ )
		{
			// Every COMMAND_COUNT slot is copied, empty ones included, so the work array mirrors
			// the buffer exactly.
			s_command_work[ i ].Copy( m_command[ i ] );
		}
	}

	//BtlReplayDataにあるReplayCommandに設定するワークから取得
	public void LoadReplayWork()
	{
		//コマンドをリプレイワークからロード
		for( int i = 0; i < s_command_work.Length; i++ )
		{
			m_command[ i ].Copy( s_command_work[ i ] );
		}
	}

	//リプレイコマンドを探索して取得する
	public ReplayCommand SearchCommand( int frame , REPLAY_CMD_TYPE cmd_type )
	{
		// Slots fill in order, so the first empty slot ends the search. The returned object is the
		// buffer's own slot, not a copy.
		for( int i = 0; i < COMMAND_COUNT ; i++ )
		{
			//コマンドが登録されていないのでnull
			if( m_command[ i ].frame == -1 )
			{
				break;
			}
			
			if( m_command[ i ].frame == frame )
			{
				if( m_command[ i ].cmd_type == cmd_type )
				{
					return m_command[ i ];
				}
			}
		}
		return null;
	}

	//乱数のシードのコマンドを作成
	public void SetCommandRandSeed( ref ReplayCommand command , int frame , int rand_seed )
	{
		// These helpers only fill the given command; appending it takes a separate SetCommand
		// call. Fields they do not set keep their previous values.
		command.frame = frame;
		command.cmd_type = REPLAY_CMD_TYPE.RAND_SEED;
		command.tmp_idx[ 0 ] = rand_seed;
	}
	//出撃コマンドを作成
	public void SetCommandShipSpawn( ref ReplayCommand command , int frame , int select_idx, Vector3 pos )
	{
		command.frame = frame;
		command.cmd_type = REPLAY_CMD_TYPE.SHIP_SPAWN;
		command.tmp_idx[ 0 ] = select_idx;
		command.tmp_pos = pos;
	}
	//砲撃コマンドを作成
	public void SetCommandShipCannon( ref ReplayCommand command , int frame , int cannon_idx , int ship_pl_idx , int ship_idx , Vector3 tgt_pos , Vector3 mark_pos )
	{
		command.frame = frame;
		command.cmd_type = REPLAY_CMD_TYPE.SHIP_CANNON;
		// Parameter layout: slot 0 is the player, 1 the ship, 2 the cannon; tmp_pos is the target
		// and tmp_pos_2 the mark position.
		command.tmp_idx[ 0 ] = ship_pl_idx;
		command.tmp_idx[ 1 ] = ship_idx;
		command.tmp_idx[ 2 ] = cannon_idx;
		command.tmp_pos = tgt_pos;
		command.tmp_pos_2 = mark_pos;
	}
	//スキル使用コマンドを作成
	public void SetCommandCharaSkill( ref ReplayCommand command , int frame , int pl_idx, int chara_idx )
	{
		command.frame = frame;
		command.cmd_type = REPLAY_CMD_TYPE.CHARA_SKILL;
		command.tmp_idx[ 0 ] = pl_idx;
		command.tmp_idx[ 1 ] = chara_idx;
	}
	//全砲門攻撃コマンドを作成
	public void SetCommandShipAllAttack( ref ReplayCommand command , int frame )
	{
		command.frame = frame;
		command.cmd_type = REPLAY_CMD_TYPE.SHIP_ALL_ATTACK;
	}
}
