/*
 * Reports device memory figures in kilobytes. Total memory comes from Unity's SystemInfo. Free and
 * used memory come from Java objects that Start obtains through the Android bridge and stores in
 * static fields. FreeMemory and UseMemory therefore work only after Start has run on the singleton
 * instance.
 */
using System;
using UnityEngine;

// 空きメモリーを取得するクラス *要ステートにしないように*
public class Memory : SingletonBase<Memory> 
{
	private bool m_Disable;
	static AndroidJavaObject m_AndroidPlugin;
	static AndroidJavaObject m_JavaRuntime;

	public bool disable
	{
		get { return m_Disable; }
		set 
		{
			if (m_Disable != value)
			{
				m_Disable = value;
				if (m_Disable == true)
				{
				}
			}
		}
	}

	/// <summary>
	/// start from this instance.
	/// </summary>
	private void Start()
	{
		AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject context = unity.GetStatic<AndroidJavaObject>("currentActivity");
		AndroidJavaObject service = context.Call<AndroidJavaObject>("getSystemService", new object[]{"activity"});
		AndroidJavaClass memoryChecker = new AndroidJavaClass("jp.co.dorbetor.lanvania.valletor.MemoryChecker");
		// The plugin's static instance factory receives the current activity as its context.
		m_AndroidPlugin = memoryChecker.CallStatic<AndroidJavaObject>("instance",new object[]{context});

		m_JavaRuntime = new AndroidJavaClass("java.lang.Runtime").CallStatic<AndroidJavaObject>("getRuntime");
	}

	/// <summary>
	/// Shareds the awake.
	/// </summary>
	protected override void OnSingletonAwake()
	{}

	/// <summary>
	/// OnSingletonDestroy from this instance.
	/// </summary>
	protected override void OnSingletonDestroy()
	{}

	/// <summary>
	/// 総メモリー量を取得します。
	/// </summary>
	/// <returns></returns>
	public static int TotalMemory()
	{
		// SystemInfo reports megabytes, so 2048 becomes 2097152 kilobytes.
		return SystemInfo.systemMemorySize * 1024;
	}

	/// <summary>
	/// 空きメモリー量を取得します。
	/// </summary>
	/// <returns></returns>
	public static int FreeMemory()
	{
		// The plugin's value is divided by 1024 to match the kilobyte scale of TotalMemory.
		return m_AndroidPlugin.Call<int>("_getFreeMemory")/1024;
	}

	/// <summary>
	/// Gets the total memory of the Java runtime.
	/// </summary>
	/// <returns>The total memory of the Java runtime.</returns>
	public static int UseMemory()
	{
		// Runtime.totalMemory counts bytes, so 268435456 bytes gives 262144 kilobytes.
		return (int)m_JavaRuntime.Call<long>("totalMemory")/1024;
	}
}
