/*
 * Changes scene on click, but only when SceneManager reports IsDone. If no change parameters exist
 * for the target, nothing happens. A move to the gacha scene first calls SimGround.UnmanageObject.
 */
using UnityEngine;

/// <summary>
/// シーン遷移を行うボタン
/// </summary>
[RequireComponent(typeof(BoxCollider))]
public class UIChangeSceneButton : MonoBehaviour
{
	public Scene changeTo;

	#region UnityEditor Impl
	void OnClick()
	{
		if(SceneManager.IsDone)
		{
			//パラメーター取得
			ChangeSceneParam param = SceneUtil.GetSceneChangeParam(changeTo);

			if(param == null)
				return;

			if(changeTo == Scene.gacha)
			{
				//ガチャで化け対応
				SimGround.UnmanageObject();
			}

			//最後にシーン遷移
			SceneManager.ChangeScene(param);
		}
	}
	#endregion
}
