/*
 * Shows the account transfer dialog. OK is enabled only with a non-empty account id and a password
 * of at least 6 characters, and sends the id, device uuid, platform id and a hash of the password.
 * On success the id and hash go to PlayerPrefs and SceneManager.ReDownload is called; on failure
 * m_fail_delegate fires and the dialog stays open. Closing reports m_accept to m_closed_delegate
 * and then destroys the window.
 */
using UnityEngine;

public class DataTransferWindow : WindowContentBase
{
	private ConnectBase m_connecter = new ConnectBase();

	[SerializeField]
	protected UIInput m_password;
	[SerializeField]
	protected UIInput m_account_id;

	[SerializeField]
	protected UIEventListener m_back_button;
	[SerializeField]
	protected UIEventListener m_ok_button;

	private bool m_accept = false;

	// コールバック所有者
	public event System.Action<bool> m_closed_delegate;
	public event System.Action m_fail_delegate;

	protected override void Awake()
	{
		base.Awake();
		m_back_button.onClick = OnClickBack;
		m_ok_button.onClick = OnClickOk;
		m_ok_button.gameObject.GetComponent<UIButton>().isEnabled = false;

		EventDelegate.Add(m_account_id.onChange, OnChangedInput);
		EventDelegate.Add(m_password.onChange, OnChangedInput);

	}

	void OnChangedInput()
	{
        if ((m_password.value.Length >= 6) && 
            (m_account_id.value.Length > 0))
		{
			m_ok_button.gameObject.GetComponent<UIButton>().isEnabled = true;
		}
		else
		{
			m_ok_button.gameObject.GetComponent<UIButton>().isEnabled = false;
		}
	}

	protected override void OnOpend()
	{
		base.OnOpend();
	}

	protected override void OnClosed()
	{
		// Decideのイベント通知.
		if (m_closed_delegate != null)
			m_closed_delegate(m_accept);

		base.OnClosed();
		DestroyWindow();
	}

	public override void Close()
	{
		base.Close();
	}

	public override void DestroyWindow()
	{
		base.DestroyWindow();
		// Drops the closed callback after destruction, so the window no longer holds it.
		m_closed_delegate = null;
	}
	public void Set()
	{
		m_window.TitleText = Localization.Get("OPTION_TRANSFER");
	}
	public static DataTransferWindow Open(System.Action<bool> closed = null)
	{
		DataTransferWindow dial = WindowBase.Create<DataTransferWindow>("Assets/Resources/Prefabs/Interfaces/Common/transfer_window.prefab", PANEL_TYPE.UI_DIALOG, UIAnchor.Side.Center);

		if (closed != null)
			dial.m_closed_delegate = closed;

		dial.Set();
		((WindowContentBase)dial).Open();
		return dial;
	}

	protected void OnClickOk(GameObject go)
	{
		SeManager.PlaySelect();

		// The stored hash is deleted before the request and written again only on success, so a
		// failed transfer leaves no account_hash.
		PlayerPrefs.DeleteKey("account_hash");

		LoginUtil.LoginInfo info = new LoginUtil.LoginInfo("");

		string hash = LoginUtil.CreateHash(m_password.value);

        m_connecter.Request<CommonAccountTransferRequest, CommonAccountTransferResponse>(CommonAccountTransferRequest.Create(m_account_id.value, info.uuid, hash , info.platform_id), (success, response) =>
		{
			if (success)
			{
				// 成功
				m_accept = true;
				// m_accept is set before Close, so OnClosed reports true to the closed callback.
				Close();

				PlayerPrefs.SetString("account_id", m_account_id.value);
				PlayerPrefs.SetString("account_hash", hash);
				SceneManager.ReDownload();
			}
			else
			{
				if (m_fail_delegate != null)
					m_fail_delegate();
			}
		});
	}

	protected void OnClickBack(GameObject go)
	{
		// キャンセル
		m_accept = false;
		SeManager.PlayCancel();
		Close();
	}
}
