using UnityEngine;

/// <summary>
/// The start scene's script: once the resident managers are up, the game goes to its first scene,
/// boot (a debug build's start goes to the debug scene picker instead).
/// </summary>
public class StartMain : MonoBehaviour
{
	public string m_first_scene = "boot";

	void Start()
	{
		SceneManager.ChangeScene(m_first_scene, SceneManager.Type.Object, false, false, false, true, true, true);
	}
}
