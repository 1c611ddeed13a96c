using System;

/// <summary>
/// One request to spend a resource. Consume checks the balance: with enough held, the request
/// (if any) is sent and the value subtracted locally once the server accepts it (unless its reply
/// carries the balance itself, already taken into the user data); with too little,
/// the subclass runs its shortage instruction (a dialog, the gem shop, a recovery item...) and
/// ends it through EndInstruction.
/// A subclass that pays the shortage through a nested gem consumer (m_cp_consumer) hands it the
/// request; the nested one sends it, so this one only subtracts when it ends.
/// </summary>
public abstract class ResourceConsumeBase
{
	protected UIDialogData m_dialog;

	protected ServerWebRequestFunctions m_request;
	protected Action<bool, ServerWebResponse> m_responce;
	protected bool m_sync_connection;

	/// <summary>
	/// Gem consumer that pays a shortage; set by the subclass.
	/// </summary>
	protected ResourceConsumeBase m_cp_consumer;
	protected ConnectBase m_connecting;
	private ConnectBase m_request_connect;

	private Action<bool> m_finished;
	private bool m_auto_subtract = true;

	public abstract ConsumeType Type { get; }

	/// <summary>
	/// True once the request has ended, whether or not anything was spent.
	/// </summary>
	public bool IsFinished { get; private set; }

	public void SetConnection(ServerWebRequestFunctions request, Action<bool, ServerWebResponse> responce, bool sync_connection)
	{
		m_request = request;
		m_responce = responce;
		m_sync_connection = sync_connection;
	}

	/// <summary>
	/// A dialog given here replaces the one the shortage instruction would build.
	/// </summary>
	public void SetDialogContexts(UIDialogData dialog)
	{
		m_dialog = dialog;
	}

	public void Consume(int value, Action<bool> finished)
	{
		m_finished = finished;
		IsFinished = false;

		// The option applies to this request only.
		m_auto_subtract = ResourceConsumeOption.s_auto_subtract;
		ResourceConsumeOption.s_auto_subtract = true;

		if (ResourceConsumeManager.HasEnough(Type, value))
		{
			EndInstruction(true, value);
		}
		else
		{
			BeginShortageInstruction(value);
		}
	}

	/// <summary>
	/// Runs when the balance is too low; it must end with EndInstruction.
	/// </summary>
	protected abstract void BeginShortageInstruction(int value);

	/// <summary>
	/// Ends the request. When consume is true and no nested gem consumer has sent the request
	/// already, the request is sent now and consume_value is spent only if the server accepts it.
	/// </summary>
	protected virtual void EndInstruction(bool consume, int consume_value)
	{
		if (consume && m_cp_consumer == null && m_request != null)
		{
			// A connection of its own: a subclass may still be inside the callback of m_connecting.
			m_request_connect = new ConnectBase();
			ServerWebRequestFunctions request = m_request;
			// Sent once: a later EndInstruction on this consumer does not repeat it.
			m_request = null;
			m_request_connect.Request(request, (bool success, ServerWebResponse response) =>
				{
					if (success && !IsSentBack(response))
					{
						Subtract(consume_value);
					}
					if (m_responce != null)
					{
						m_responce(success, response);
					}
					Finish(success);
				}, m_sync_connection);
			return;
		}

		if (consume)
		{
			Subtract(consume_value);
		}
		Finish(consume);
	}

	/// <summary>
	/// True when the reply carried the spent balance (gems for CP, the player's figures otherwise).
	/// </summary>
	private bool IsSentBack(ServerWebResponse response)
	{
		UserData data = response == null ? null : response.user_data;
		if (data == null) return false;
		return Type == ConsumeType.CP ? data.cp != null : data.param != null;
	}

	private void Subtract(int value)
	{
		if (m_auto_subtract)
		{
			ResourceConsumeManager.Subtract(Type, value);
		}
	}

	private void Finish(bool consumed)
	{
		IsFinished = true;
		if (m_finished != null)
		{
			m_finished(consumed);
		}
	}
}
