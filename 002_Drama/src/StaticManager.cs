using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The resident root object: it lives through every scene change and carries the managers. It also
/// owns the device's back key: the newest open window takes it first; otherwise the object on top of
/// the Push/Pop stack gets "SendMessageBack", and with none there, the current scene's root object.
/// LockBackKey/UnlockBackKey nest (fades, spinners).
/// </summary>
public class StaticManager : SingletonBase<StaticManager>
{
	private static List<GameObject> s_back_stack = new List<GameObject>();
	private static int s_back_key_lock = 0;

	protected override void OnSingletonAwake()
	{
		DontDestroyOnLoad(gameObject);
	}

	public static void Push(GameObject go)
	{
		s_back_stack.Remove(go);
		s_back_stack.Add(go);
	}

	public static void Pop(GameObject go)
	{
		s_back_stack.Remove(go);
	}

	public static void LockBackKey() { s_back_key_lock++; }

	public static void UnlockBackKey()
	{
		if (s_back_key_lock > 0) s_back_key_lock--;
	}

	public static bool IsBackKeyLocked { get { return s_back_key_lock > 0; } }

	void Update()
	{
		if (!Input.GetKeyDown(KeyCode.Escape) || IsBackKeyLocked) return;
		if (WindowSystem.OnBackKey()) return;
		s_back_stack.RemoveAll(go => go == null);
		for (int i = s_back_stack.Count - 1; i >= 0; i--)
		{
			if (!s_back_stack[i].activeInHierarchy) continue;
			s_back_stack[i].SendMessage("SendMessageBack", SendMessageOptions.DontRequireReceiver);
			return;
		}
		GameObject scene = SceneManager.GetSceneObject(SceneManager.CurrentScene.name);
		if (scene != null) scene.SendMessage("SendMessageBack", SendMessageOptions.DontRequireReceiver);
	}
}
