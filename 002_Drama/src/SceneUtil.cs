using System.Collections.Generic;

/// <summary>
/// The scenes the menus, items and dramas change to by name.
/// </summary>
public enum Scene
{
	sim,
	map,
	event_map,
	expedition_map,
	gacha,
	scout,
	compose,
}

/// <summary>
/// How to change to a scene: whether to refresh the user data first, to remember the scene left (for
/// BackScene), to show the loading screen, to fade out and in, and to load the scene's content.
/// </summary>
public class ChangeSceneParam
{
	public string scene;
	public SceneManager.Type type;
	public bool user_data;
	public bool stack;
	public bool use_loading;
	public bool fadein;
	public bool fadeout;
	public bool assetbundle;
	public KeyValuePair<string, object>[] args;

	public ChangeSceneParam(string scene, SceneManager.Type type, bool user_data, bool stack, bool use_loading, bool fadein, bool fadeout, bool assetbundle, params KeyValuePair<string, object>[] args)
	{
		this.scene = scene;
		this.type = type;
		this.user_data = user_data;
		this.stack = stack;
		this.use_loading = use_loading;
		this.fadein = fadein;
		this.fadeout = fadeout;
		this.assetbundle = assetbundle;
		this.args = args;
	}
}

public static class SceneUtil
{
	/// <summary>
	/// The island is home: going there forgets the way back. The other places are entered from the
	/// island and go back to it; the maps refresh the user data on the way in.
	/// </summary>
	public static ChangeSceneParam GetSceneChangeParam(Scene scene)
	{
		string name = scene.ToString();
		switch (scene)
		{
		case Scene.sim:
			return new ChangeSceneParam(name, SceneManager.Type.Object, false, false, true, true, true, true);
		case Scene.map:
		case Scene.event_map:
		case Scene.expedition_map:
			return new ChangeSceneParam(name, SceneManager.Type.Object, true, true, true, true, true, true);
		default:
			return new ChangeSceneParam(name, SceneManager.Type.Object, false, true, true, true, true, true);
		}
	}
}
