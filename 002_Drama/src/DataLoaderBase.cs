using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of the table loaders. In its first frame a loader reads its files on the main thread
/// (LoadBinary), then converts them on a worker thread (ThreadWorker), which the frame waits for;
/// IsLoading holds until the conversion is done. Datas keeps what was converted, for the manager.
/// </summary>
public abstract class DataLoaderBase : MonoBehaviour
{
	private Dictionary<object, Dictionary<IPrimaryKey, object>> m_datas = new Dictionary<object, Dictionary<IPrimaryKey, object>>();
	private bool m_is_loading = true;
	private bool m_started = false;

	public Dictionary<object, Dictionary<IPrimaryKey, object>> Datas { get { return m_datas; } }

	public bool IsLoading { get { return m_is_loading; } }

	protected virtual void Awake() { }

	protected virtual void OnDestroy() { }

	protected abstract void LoadBinary();

	protected abstract void ThreadWorker();

	void Update()
	{
		if (m_started) return;
		m_started = true;
		try
		{
			LoadBinary();
			System.Threading.Tasks.Task.Run(new Action(ThreadWorker)).Wait();
		}
		catch (Exception ex)
		{
			Debug.LogException(ex is AggregateException ? ex.InnerException : ex);
		}
		m_is_loading = false;
		enabled = false;
	}

	public void Destroy()
	{
		UnityEngine.Object.Destroy(this);
	}
}
