using UnityEngine;

/// <summary>
/// The "user_name_input" scene of the intro: the player types a name and sends it
/// (GameInputUserNameRequest). Once the server takes it, isDone turns true and TutorialInputName
/// ends the phase.
/// </summary>
public class UserNameInputMain : SceneObject
{
	//! 名前の最大文字数
	public const int NAME_LENGTH_MAX = 10;

	[SerializeField]
	private UIInput m_name_input;

	[SerializeField]
	private UIButton m_ok_button;

	[SerializeField]
	private UILabel m_caption_label;

	private ConnectBase m_connect = new ConnectBase();

	private bool m_is_done = false;

	public bool isDone { get { return m_is_done; } }

	public override bool IsSceneLoadCompleted()
	{
		return true;
	}

	protected override void OnSingletonAwake()
	{
		base.OnSingletonAwake();

		m_caption_label.text = Localization.Get("TUTORIAL_INPUT_NAME");
		m_name_input.characterLimit = NAME_LENGTH_MAX;
		m_name_input.value = string.Empty;
		EventDelegate.Add(m_name_input.onChange, OnChangedInput);

		UIEventListener.Get(m_ok_button.gameObject).onClick = OnClickOk;
		OnChangedInput();
	}

	protected override void OnSingletonDestroy()
	{
		if (m_connect != null && m_connect.IsConnecting)
		{
			m_connect.Abort();
		}
		base.OnSingletonDestroy();
	}

	private string InputName
	{
		get { return m_name_input.value.Trim(); }
	}

	private void OnChangedInput()
	{
		m_ok_button.isEnabled = InputName.Length > 0;
	}

	private void OnClickOk(GameObject go)
	{
		string name = InputName;
		if (m_is_done || m_connect.IsConnecting || name.Length == 0)
		{
			return;
		}

		SeManager.PlaySelect();

		// A name the server refuses is reported by the connection; the player may then try again.
		m_connect.Request<GameInputUserNameRequest, GameInputUserNameResponse>(GameInputUserNameRequest.Create(name), (success, response) =>
		{
			if (!success)
			{
				return;
			}

			UserDataManager.Param.name = name;

			// The next intro phase waits in the boot scene for the rest of the download, so the
			// boot must only download there.
			BootMain.OnlyDownload();
			m_is_done = true;
		});
	}
}
