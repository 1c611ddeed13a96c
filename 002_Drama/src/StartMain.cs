using UnityEngine;

/// <summary>
/// The start scene's script: once the resident managers are up, the game boots.
/// </summary>
public class StartMain : MonoBehaviour
{
	void Start()
	{
		SceneManager.ChangeScene("boot", SceneManager.Type.Object, false, false, false, true, true, true);
	}
}
