/// <summary>
/// The root script of a scene (SimMain, BtlMain, ...). The scene change waits for
/// IsSceneLoadCompleted before fading in; OnRebootTransition runs when the game boots again from it.
/// </summary>
public class SceneObject : SingletonBase<SceneObject>
{
	public virtual bool IsSceneLoadCompleted() { return true; }

	public virtual void OnRebootTransition() { }
}
