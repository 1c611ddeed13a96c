using UnityEngine;

public class ContinueMain : SingletonBase<ContinueMain>
{
	private Procedure m_Proc = null;

	// Use this for initialization
	void Start () {
		m_Proc = new Procedure(Init);
	}
	
	// Update is called once per frame
	void Update () {
		m_Proc.Execute();
	}

	protected override void OnSingletonAwake()
	{}
	
	protected override void OnSingletonDestroy()
	{
		m_Proc = null;
	}

	/// <summary>
	/// This runs once on the first Update, then clears its own step before switching to the battle
	/// scene.
	/// </summary>
	void Init()
	{
		m_Proc.Func = null;
		SceneManager.ChangeScene("battle");
	}
}
