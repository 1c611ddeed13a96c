/*
 * Defines the tutorial phase lifecycle. Begin subscribes a completion callback to
 * eventTutorialDone, the caller ticks Update, End raises the event, and OnDestroy drops all
 * subscribers. TutorialPhaseSequenceBase runs a drama: Begin requests the drama file, and a
 * Procedure waits until loading and any fade-in wait are over. It then creates the drama player
 * with the subclass's command and done hooks, and the player's finish calls End. The other phases
 * end when a scene object or static flag reports completion, and the drama parts read their drama
 * name from the base data quest list.
 */
using System;
using UnityEngine;

public abstract class TutorialPhaseBase
{
	// チュートリアルフェイズの基底クラスです。
	public abstract TutorialType TutorialType { get; }
	public abstract int PhaseNumber { get; }
	/// <summary>
	/// While true, the sequence phase holds back its drama start until SceneChangeFadeInDone clears
	/// it.
	/// </summary>
	protected bool is_wait_fadein = false;


	public event Action eventTutorialDone;


	public void SetWaitForFadein(bool wait_for_fadein)
	{
		is_wait_fadein = wait_for_fadein;
	}


	/// <summary>
	/// The callback is added with +=, so calling Begin twice registers it twice and End then
	/// invokes it twice.
	/// </summary>
	public virtual void Begin(Action callbackDone)
	{
		// 必要ならオーバーライドして処理を実装する
		// エンドまで完了した場合は、base.Beginで自身のデリゲートを登録してください
		eventTutorialDone += callbackDone;
	}

	/// <summary>
	/// Raising the event does not remove the subscribers, and only OnDestroy clears them.
	/// </summary>
	public virtual void End()
	{
		if (eventTutorialDone != null)
		{
			eventTutorialDone();
		}
	}
	public virtual void Update()
	{
		// 必要ならオーバーライドして処理を実装する
	}

	public virtual void OnDestroy()
	{
		// 必要ならオーバーライドして処理を実装する

		eventTutorialDone = null;
	}

	public virtual void SceneChangeFadeInDone()
	{
		// 必要ならオーバーライドして処理を実装する
	}

	public virtual bool DummyCommunication(System.Type type, System.Action<bool,ServerWebResponse> callback)
	{
		// この通信を行う場合はオーバーライドして、処理を実装する
		return false;
	}

	public virtual void OnReboot()
	{
		// 強制リブートなどの非常時に呼ばれる
	}
}


public abstract class TutorialPhaseSequenceBase : TutorialPhaseBase
{
	protected UnityEngine.GameObject m_scene_object;
	private DramaPlayer m_drama_player;
	protected abstract string DramaFilePath { get; }
	protected abstract void OnTutorialCommand(string param);
	protected abstract bool IsTutorialCommandDone();

	private Procedure m_proc = new Procedure();


	public override void Begin(Action callbackDone)
	{
		base.Begin(callbackDone);
		RequestDrama(DramaFilePath);

		m_scene_object = SceneManager.GetSceneObject(SceneManager.CurrentScene.name);
	}

	public override void SceneChangeFadeInDone()
	{
		is_wait_fadein = false;
		base.SceneChangeFadeInDone();
	}

	/// <summary>
	/// OnDramaEnd is unsubscribed before the player is ended, so ending the player cannot reach End
	/// and the done callbacks. Subscribers and the procedure are then released.
	/// </summary>
	public override void OnReboot()
	{
		base.OnReboot();

		if (m_drama_player != null)
		{
			m_drama_player.eventFinished -= OnDramaEnd;
			m_drama_player.End();
		}
		OnDestroy();
	}

	/// <summary>
	/// The player's GameObject is destroyed before subscribers are notified.
	/// </summary>
	public override void End()
	{
		if (m_drama_player != null)
		{
			MonoBehaviour.Destroy(m_drama_player.gameObject);
		}
		base.End();
	}

	protected void RequestDrama(string path)
	{
		DramaDataManager dm = SingletonBase<DramaDataManager>.Instance;
		dm.Load(path, false);

		m_proc.FuncExec = WaitForDramaLoad;
	}


	/// <summary>
	/// Runs on each Update. It keeps returning while DramaDataManager is loading or the fade-in
	/// wait is set, so a scene fade delays the drama's start.
	/// </summary>
	private void WaitForDramaLoad()
	{
		if (DramaDataManager.IsLoading || is_wait_fadein)
		{
			return;
		}
		
		OnDramaLoadDone();

		m_proc.Func = null;
	}

	protected virtual void OnDramaLoadDone()
	{ 
		PlayDrama();
	}


	protected void PlayDrama()
	{
		// The subclass's OnTutorialCommand and IsTutorialCommandDone become the player's tutorial
		// hooks, and this is how map steps are created and awaited. The typing effect and
		// letterbox are turned off, and the player object is removed from UIManager's management.
		m_drama_player = SingletonBase<DramaDataManager>.Instance.InstantiateDrama();
		m_drama_player.SetTutorialCallback(OnTutorialCommand, IsTutorialCommandDone);
		m_drama_player.eventFinished += OnDramaEnd;
		m_drama_player.letter_box_visible = false;
		DramaPlayer.s_do_typing = false;
		UIManager.Unmanage(m_drama_player.gameObject);
	}

	private void OnDramaEnd()
	{
		End();
	}

	public override void Update()
	{
		base.Update();

		m_proc.Execute();
	}


	public override void OnDestroy()
	{
		base.OnDestroy();
		m_proc.Func = null;
		m_proc = null;
	}

	protected void TutorialCommandWarning(string param)
	{
	}
}


// オープニングシーンにチュートリアルフラグを持たせる形で実装するのは
// 拡張性乏しいなーと思いつつ、このまま突き進みます
public class TutorialOpening : TutorialPhaseBase
{
	OpeningMain sceneMain;


	public override int PhaseNumber { get { return (int)TutorialPhaseNumber.Opening; } }
	public override TutorialType TutorialType { get { return TutorialType.Intro; } }

	public override void Begin(Action callbackDone)
	{
		// Update ends this phase on a tick where the opening scene's OpeningMain reports it is not
		// playing.
		GameObject obj = SceneManager.GetSceneObject("opening");
		sceneMain = obj.GetComponent<OpeningMain>();
		base.Begin(callbackDone);
	}
	
	public override void Update()
	{
		base.Update();
		if(!sceneMain.IsPlaying)
		{
			End();
		}
	}
}


// ユーザー名入力シーン
public class TutorialInputName : TutorialPhaseBase
{
	UserNameInputMain sceneMain;


	public override int PhaseNumber { get { return (int)TutorialPhaseNumber.InputName; } }
	public override TutorialType TutorialType { get { return TutorialType.Intro; } }

	public override void Begin(Action callbackDone)
	{
		GameObject obj = SceneManager.GetSceneObject("user_name_input");
		sceneMain = obj.GetComponent<UserNameInputMain>();
		base.Begin(callbackDone);
    }

    public override void Update()
    {
		base.Update();

		if (sceneMain.isDone)
		{
			End();
		}
    }
}


// 最初のダウンロード画面
public class TutorialFirstDownload : TutorialPhaseBase
{
	public override int PhaseNumber { get { return (int)TutorialPhaseNumber.FirstDownload; } }
	public override TutorialType TutorialType { get { return TutorialType.Intro; } }

	Procedure m_proc = new Procedure();

	public override void Begin(Action callbackDone)
	{
		base.Begin(callbackDone);

		// BootMainがチュートリアルフェイズに入った時点でダウンロード処理を開始する
		m_proc.Func = WaitForCommonDownload;
	}


	/// <summary>
	/// BootMain starts the download itself, and this phase only polls BootMain.IsDone on each
	/// Update.
	/// </summary>
	private void WaitForCommonDownload()
	{
		if (BootMain.IsDone)
		{
			End();
		}
	}


	public override void Update()
	{
		m_proc.Execute();

		base.Update();
	}
}


// ドラマパート
public abstract class TutorialDramaPart : TutorialPhaseBase
{
	public abstract string DramaName { get; }

	
	public override TutorialType TutorialType { get { return TutorialType.Intro; } }
	
	public override void Begin(Action callbackDone)
	{
		base.Begin(callbackDone);

		SingletonBase<DramaDataManager>.Instance.RequestChangeScene(null, DramaName);
	}
	
	/// <summary>
	/// The drama scene singleton may not exist until the scene change requested in Begin has
	/// happened, so the phase waits for it before checking IsDone.
	/// </summary>
	public override void Update()
	{
		if (SingletonBase<DramaSceneMain>.Instance != null)
		{
			if (SingletonBase<DramaSceneMain>.Instance.IsDone)
			{
				End();
			}
		}
	}
}


public class TutorialDrama_1_1a : TutorialDramaPart
{
	public override int PhaseNumber { get { return (int)TutorialPhaseNumber.Drama_1_1a; } }

	/// <summary>
	/// Reads quest 101's start drama from base data. 1_1b uses the same quest's end drama, and 1_2a
	/// and 1_2b use quest 102.
	/// </summary>
	public override string DramaName
	{
		get
		{ 
			return BaseDataManager.GetBaseData().questList[101].start_drama_name;
		}
	}
}


public class TutorialDrama_1_1b : TutorialDramaPart
{
	public override int PhaseNumber { get { return (int)TutorialPhaseNumber.Drama_1_1b; } }

	public override void Begin(Action callbackDone)
	{
		// The last quest is cleared before the scene change is requested.
		QuestUtil.ClearLastQuest();

		base.Begin(callbackDone);
	}

	public override string DramaName
	{
		get
		{
			return BaseDataManager.GetBaseData().questList[101].end_drama_name;
		}
	}
}


public class TutorialDrama_1_2a : TutorialDramaPart
{
	public override int PhaseNumber { get { return (int)TutorialPhaseNumber.Drama_1_2a; } }

	public override string DramaName
	{
		get
		{ 
			return BaseDataManager.GetBaseData().questList[102].start_drama_name;
		}
	}
}


public class TutorialDrama_1_2b : TutorialDramaPart
{
	public override int PhaseNumber { get { return (int)TutorialPhaseNumber.Drama_1_2b; } }

	public override string DramaName
	{
		get
		{
			return BaseDataManager.GetBaseData().questList[102].end_drama_name;
		}
	}

	public override void Begin(Action callbackDone)
	{
		// Quest 102 is set as the last quest before the scene change is requested.
		QuestUtil.SetLastQuest(102);

		base.Begin(callbackDone);
	}
}
