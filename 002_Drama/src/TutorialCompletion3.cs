/// <summary>
/// ソーティー画面(編集封鎖分類)
/// </summary>
public class TutorialSortieSelect2 : TutorialPhaseSequenceBase
{
	/// <summary>
	/// ドラマファイルのパス
	/// </summary>
	protected override string DramaFilePath
	{
		get
		{
			return "Tutorial/ingame/map_19";
		}
	}

	/// <summary>
	/// チュートリアルのフェイズ番号
	/// </summary>
	public override int PhaseNumber
	{
		get
		{
			return 26;
		}
	}

	/// <summary>
	/// チュートリアルの種類
	/// </summary>
	public override TutorialType TutorialType
	{
		get
		{
			return TutorialType.Ingame;
		}
	}

	/// <summary>
	/// ドラマ読み込み後
	/// </summary>
	protected override void OnDramaLoadDone()
	{
		base.OnDramaLoadDone();
	}

	/// <summary>
	/// チュートリアルのコマンド
	/// </summary>
	protected override void OnTutorialCommand(string param)
	{
		// This phase handles no commands of its own; every command only logs a warning.
		TutorialCommandWarning(param);
	}
	
	/// <summary>
	/// チュートリアルのコマンドが終了したか
	/// </summary>
	protected override bool IsTutorialCommandDone()
	{
		// Always reports done, so the drama script moves on without waiting.
		return true;
	}
}

/// <summary>
/// ソーティー画面(大型艦(雷撃2回)出撃)
/// </summary>
public class TutorialSortieSelect3 : TutorialPhaseSequenceBase
{
	TutorialSortieSelectBase m_current;
	MapMain m_map_main;
	SimMain m_sim_main;
	FocusCircle m_focus;
	PointingArrow m_arrow;
	/// <summary>
	/// ドラマファイルのパス
	/// </summary>
	protected override string DramaFilePath
	{
		get
		{
			return "Tutorial/ingame/map_20";
		}
	}

	/// <summary>
	/// チュートリアルのフェイズ番号
	/// </summary>
	public override int PhaseNumber
	{
		get
		{
			return 27;
		}
	}

	/// <summary>
	/// チュートリアルの種類
	/// </summary>
	public override TutorialType TutorialType
	{
		get
		{
			return TutorialType.Ingame;
		}
	}

	/// <summary>
	/// ドラマ読み込み後
	/// </summary>
	protected override void OnDramaLoadDone()
	{
		base.OnDramaLoadDone();
	}

	/// <summary>
	/// チュートリアルのコマンド
	/// </summary>
	protected override void OnTutorialCommand(string param)
	{
		switch (param)
		{
		case "m104":
			m_current = new TutorialSortieSelect3_1(this);
			break;
		default:
			TutorialCommandWarning(param);
			break;
		}
	}

	/// <summary>
	/// チュートリアルのコマンドが終了したか
	/// </summary>
	protected override bool IsTutorialCommandDone()
	{
		if(m_current == null)
		{
			return false;
		}
		
		bool ret = m_current.IsTutorialCommandDone();
		if(ret)
		{
			m_current = null;
		}
		return ret;
	}
	
	/// <summary>
	/// 更新
	/// </summary>
	public override void Update()
	{
		if(m_current != null)
		{
			m_current.Update();
		}

		base.Update();
	}

	/// <summary>
	/// 終了処理
	/// </summary>
	public override void End()
	{
		// The focus built by the m104 step stays on screen until the phase ends and is destroyed
		// here, if that step has run.
		if(m_focus != null)
		{
			UnityEngine.Object.Destroy(m_focus.gameObject);
		}

		base.End();
	}

	abstract class TutorialSortieSelectBase
	{
		protected bool m_done = false;
		protected TutorialSortieSelect3 m_tutorial;
		protected Procedure m_proc = new Procedure();

		/// <summary>
		/// コンストラクタ
		/// </summary>
		protected TutorialSortieSelectBase(TutorialSortieSelect3 tutorial)
		{
			m_tutorial = tutorial;
		}

		/// <summary>
		/// チュートリアルのコマンドが終了したか
		/// </summary>
		public bool IsTutorialCommandDone()
		{
			return m_done;
		}

		/// <summary>
		/// 更新
		/// </summary>
		public void Update()
		{
			m_proc.Execute();
		}

		public virtual bool DummyCommunication(System.Type type, System.Action<bool, ServerWebResponse> callback)
		{
			return false;
		}
	}

	class TutorialSortieSelect3_1 : TutorialSortieSelectBase
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public TutorialSortieSelect3_1(TutorialSortieSelect3 tutorial)
			: base(tutorial)
		{
			m_tutorial.m_focus = FocusCircle.Create();

			UILabel label = SortieSelectWindow.GetSortieMaxLabel();
			// A null callback means taps do nothing; the highlight on the sortie max label is only
			// visual.
			m_tutorial.m_focus.SetTarget(label.gameObject, (int)(label.width * 3), (int)(label.height * 3), UnityEngine.Vector3.zero,null);
			
			// Done at once, so the drama continues while the label stays highlighted.
			m_done = true;
		}
	}
}
