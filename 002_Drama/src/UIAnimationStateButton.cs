using UnityEngine;

/// <summary>
/// アニメーションステート変更ボタン
/// </summary>
public class UIAnimationStateButton : MonoBehaviour 
{
    /// <summary>
    ///  ボタン
    /// </summary>
	public GameObject spriteButton;
	/// <summary>
	/// 押下アニメーション
	/// </summary>
	public AnimationClip animationPress;
	/// <summary>
	/// クリックアニメーション
	/// </summary>
	public AnimationClip[] animationClick;
	/// <summary>
	/// コールバック用オブジェクト
	/// </summary>
	public GameObject receiverObject;
	/// <summary>
	/// コールバック用のメソッド名
	/// </summary>
	public string receiverMethod = "OnAnimationStateButtonClicked";
	/// <summary>
	/// クリック毎のコールバックで渡す値(0,1,..)
	/// </summary>
	private int state = 0;
	
    /// <summary>
    /// UIEventTriggerを保持するためのゲームオブジェクト
    /// </summary>
	private UIEventTrigger trigger;
    /// <summary>
    /// UIWidgetを保持するためのゲームオブジェクト
    /// </summary>
	private UIWidget widget;

    /// <summary>
    /// 初期化
    /// </summary>
	void Start () 
	{
		// A collider is needed for the press and click events to arrive.
		NGUITools.AddWidgetCollider(gameObject);
		// 保有しているアニメーションをゲームオブジェクトにも登録しておく
		animation.AddClip(animationPress, "press");
		for (int i = 0; i < animationClick.Length; ++i)
		{
			animation.AddClip(animationClick[i], "click"+i);
		}
	}

    /// <summary>
    /// 更新
    /// </summary>
	void Update ()
	{
	}

    /// <summary>
    /// 押下時のコールバック
    /// </summary>
    /// <param name="pressed">押下ステートか</param>
	void OnPress(bool pressed)
	{
		// Releasing plays the same press clip backwards, so the button springs back from wherever
		// it was.
		animation["press"].speed = pressed ? 1 : -1;
		animation.Play("press");
	}

    /// <summary>
    /// クリック時のコールバック
    /// </summary>
	void OnClick()
	{
		// アニメーション再生
		if (animationClick.Length > 0)
		{
			animation.Play("click" + state);
			// state advances before the callback, so the receiver gets the index of the next clip;
			// with 3 clips, the first click plays click0 and sends 1.
			state++;
			state %= animationClick.Length;
		}
		// コールバック
		if( receiverObject != null )
		{
			// With no click clips, state stays 0 and every click sends 0.
			receiverObject.SendMessage(receiverMethod, state);
		}
	}
}
