using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scenes are prefabs at Assets/Resources/Prefabs/Scenes/&lt;name&gt;, built as children of this object.
/// ChangeScene leaves the current scene for the next one, one change at a time: fade out, refresh the
/// user data if asked, destroy the current scene with its interface group and unload its tables and content, load the next
/// one's content and tables, build it, tell it the loading is over (SendCompleteWait), wait until it reports
/// itself loaded, fade in and tell it so (SendCompleteFadein). A scene changed
/// to with "stack" remembers the one it left, for BackScene. LoadAdditive builds a scene beside the
/// current one (the boot steps); those stay until removed.
/// </summary>
public class SceneManager : SingletonBase<SceneManager>
{
	public enum Type
	{
		Object,
	}

	/// <summary>
	/// A scene by name, with how it was entered.
	/// </summary>
	public class SceneInfo
	{
		public string name = string.Empty;
		public ChangeSceneParam param;

		public SceneInfo(string name, ChangeSceneParam param)
		{
			this.name = name;
			this.param = param;
		}
	}

	private const string SCENE_PATH = "Prefabs/Scenes/";
	private const float FADE_TIME = 0.4f;

	private static SceneInfo s_current = new SceneInfo(string.Empty, null);
	private static SceneInfo s_next = new SceneInfo(string.Empty, null);
	private static SceneInfo s_prev = new SceneInfo(string.Empty, null);
	private static List<ChangeSceneParam> s_stack = new List<ChangeSceneParam>();
	private static GameObject s_current_object;
	private static ChangeSceneParam s_following;
	private static System.Action s_loaded_delegate;
	private static bool s_is_done = true;
	private static bool s_is_connecting = false;

	public static SceneInfo CurrentScene { get { return s_current; } }
	public static SceneInfo NextScene { get { return s_next; } }
	public static SceneInfo PrevScene { get { return s_prev; } }
	public static bool IsDone { get { return s_is_done; } }
	public static bool IsConnecting { get { return s_is_connecting; } }

	public static void SetLoadedSceneDelegate(System.Action dlgt) { s_loaded_delegate += dlgt; }

	public static void RemoveLoadedSceneDelegate(System.Action dlgt) { s_loaded_delegate -= dlgt; }

	public static void ChangeScene(string scene, Type type = Type.Object, bool user_data = false, bool stack = false, bool use_loading = true, bool fadein = true, bool fadeout = true, bool assetbundle = true, params KeyValuePair<string, object>[] args)
	{
		ChangeScene(new ChangeSceneParam(scene, type, user_data, stack, use_loading, fadein, fadeout, assetbundle, args));
	}

	/// <summary>
	/// Scenes change one after the other here: the current scene is always gone before the next is
	/// loaded, whatever is asked.
	/// </summary>
	public static void ChangeScene(string scene, bool is_sequential_load)
	{
		ChangeScene(scene, Type.Object);
	}

	public static void ChangeScene(ChangeSceneParam param)
	{
		if (param == null || Instance == null) return;
		if (!s_is_done && s_current == s_next && param.scene != s_next.name)
		{
			// The scene coming in asks for another one already: it follows when this change is over.
			s_following = param;
			return;
		}
		if (!s_is_done)
		{
			Debug.LogWarning("SceneManager: a change to " + s_next.name + " is under way; " + param.scene + " is ignored");
			return;
		}
		s_is_done = false;
		s_next = new SceneInfo(param.scene, param);
		Instance.StartCoroutine(Instance.Change(param));
	}

	/// <summary>
	/// Remembers the current scene for BackScene, as a change with "stack" does (a quest's opening
	/// drama is entered without it, and the battle after it comes back to the scene before it).
	/// </summary>
	public static void StackCurrent()
	{
		if (s_current != null && s_current.param != null) s_stack.Add(s_current.param);
	}

	/// <summary>
	/// Back to the scene the current one was entered from with "stack"; the island when none.
	/// </summary>
	public static void BackScene(bool fadein = true, bool use_loading = true)
	{
		ChangeSceneParam back;
		if (s_stack.Count > 0)
		{
			back = s_stack[s_stack.Count - 1];
			s_stack.RemoveAt(s_stack.Count - 1);
		}
		else back = SceneUtil.GetSceneChangeParam(Scene.sim);
		ChangeScene(new ChangeSceneParam(back.scene, back.type, back.user_data, false, use_loading, fadein, true, back.assetbundle, back.args));
	}

	/// <summary>
	/// Back to the start (a failed account step, an account transfer): whatever is under way stops and
	/// the game boots again.
	/// </summary>
	public static void ReDownload()
	{
		if (Instance == null) return;
		if (s_current_object != null)
		{
			SceneObject so = s_current_object.GetComponent<SceneObject>();
			if (so != null) so.OnRebootTransition();
		}
		TutorialManager.OnReboot();
		BootMain.NormalBoot();
		Instance.StopAllCoroutines();
		s_stack.Clear();
		s_following = null;
		s_is_done = true;
		s_is_connecting = false;
		ChangeScene("boot", Type.Object, false, false, false, true, true, true);
	}

	private static GameObject Build(string name, Transform parent)
	{
		GameObject prefab = Resources.Load(SCENE_PATH + name) as GameObject;
		if (prefab == null)
		{
			Debug.LogError("SceneManager: no scene " + name);
			return null;
		}
		GameObject go = UnityEngine.Object.Instantiate(prefab) as GameObject;
		go.name = name;
		go.transform.parent = parent;
		return go;
	}

	public static GameObject LoadAdditive(string name)
	{
		if (Instance == null) return null;
		return Build(name, Instance.transform);
	}

	public static GameObject GetSceneObject(string name)
	{
		if (Instance == null) return null;
		Transform t = Instance.transform.Find(name);
		return t == null ? null : t.gameObject;
	}

	public static bool IsExistScene(string name)
	{
		return GetSceneObject(name) != null;
	}

	public static void RemoveScene(string name)
	{
		GameObject go = GetSceneObject(name);
		if (go != null) Object.Destroy(go);
	}

	/// <summary>
	/// An object that belongs to the current scene: it goes when the scene does.
	/// </summary>
	public static Object Instantiate(Object original)
	{
		Object obj = UnityEngine.Object.Instantiate(original);
		GameObject go = obj as GameObject;
		if (go != null && s_current_object != null) go.transform.parent = s_current_object.transform;
		return obj;
	}

	private static Dictionary<string, object> AssetListFor(string scene, bool load)
	{
		switch (scene)
		{
		case "sim": return load ? SimMain.GetAssetBundleLoadList() : SimMain.GetAssetBundleUnloadList();
		case "sim_friend": return load ? FriendSimMain.GetAssetBundleLoadList() : FriendSimMain.GetAssetBundleUnloadList();
		}
		return null;
	}

	private static void DisposeAssetList(string scene)
	{
		switch (scene)
		{
		case "sim": SimMain.DisposeAssetBundleList(); break;
		case "sim_friend": FriendSimMain.DisposeAssetBundleList(); break;
		}
	}

	private IEnumerator Change(ChangeSceneParam param)
	{
		if (param.fadeout)
		{
			if (param.use_loading) Loading.Start(Color.white, FADE_TIME);
			else Fade.Start(Color.black, FADE_TIME);
			while (!Fade.IsDone || !Loading.IsDone) yield return null;
		}
		TutorialManager.SceneChangeFadeOutDone();

		if (param.user_data)
		{
			s_is_connecting = true;
			GameObject user_data = LoadAdditive("userdata");
			while (UserDataConnectMain.Instance == null || !UserDataConnectMain.Instance.IsCompleted) yield return null;
			Object.Destroy(user_data);
			s_is_connecting = false;
		}

		// Leave the current scene.
		string leaving = s_current.name;
		if (param.stack && s_current.param != null) s_stack.Add(s_current.param);
		if (s_current_object != null)
		{
			Object.Destroy(s_current_object);
			s_current_object = null;
			yield return null;
		}
		// The interface the scene made in its group goes with it.
		UIManager.ClearGroup(leaving);
		DataTableManager.Unload(leaving);
		if (param.assetbundle)
		{
			Dictionary<string, object> unload = AssetListFor(leaving, false);
			if (unload != null)
			{
				AssetBundleManager.Unload(leaving, unload);
				DisposeAssetList(leaving);
			}
		}

		// Bring in what the next one needs; the lists read the scene being left.
		if (param.assetbundle)
		{
			Dictionary<string, object> load = AssetListFor(param.scene, true);
			if (load != null) AssetBundleManager.Load(param.scene, load);
		}
		DataTableManager.Load(param.scene);
		while (!AssetBundleManager.IsDone || DataTableManager.IsLoading()) yield return null;

		s_prev = s_current;
		s_current = s_next;
		s_current_object = Build(param.scene, transform);
		if (UIPlayerParameter.Instance != null) UIPlayerParameter.SetActivePlayerParameter(param.scene);
		TutorialManager.SceneChanged(param.scene);
		if (s_loaded_delegate != null) s_loaded_delegate();

		yield return null;
		if (s_current_object != null) s_current_object.SendMessage("SendCompleteWait", SendMessageOptions.DontRequireReceiver);
		SceneObject scene_object = s_current_object == null ? null : s_current_object.GetComponent<SceneObject>();
		while (scene_object != null && !scene_object.IsSceneLoadCompleted()) yield return null;

		if (param.fadein)
		{
			Fade.Start(Color.clear, FADE_TIME);
			Loading.Start(Color.clear, FADE_TIME);
			while (!Fade.IsDone || !Loading.IsDone) yield return null;
		}
		TutorialManager.SceneChangeFadeInDone();
		if (s_current_object != null) s_current_object.SendMessage("SendCompleteFadein", SendMessageOptions.DontRequireReceiver);
		s_is_done = true;
		if (s_following != null)
		{
			ChangeSceneParam following = s_following;
			s_following = null;
			ChangeScene(following);
		}
	}
}
