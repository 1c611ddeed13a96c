/*
 * Plays the clips named in clipName on the required Animation component, either queued one after
 * another or as a single first clip played forward or in reverse. In Single mode a coroutine waits
 * until nothing is playing. For PingPong it flips the direction, puts the clip at its end and
 * plays again, so only the return leg reaches the finish handling. That handling sends
 * methodToInvoke to eventSendFor and calls eventAnimationFinished when eventType is Finish, then
 * deactivates the object if asked. Queue mode starts no coroutine, so none of this runs for it.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// アニメーション再生クラス
/// </summary>
[RequireComponent(typeof(Animation))]
public class AnimationPlayer : MonoBehaviour
{
	public enum PlayType { Single, Queue}	// ブレンド、クロスフェード非対応品。
	public enum PlayDirection { Foward, Rewind, PingPong }
	public enum EventType { None, Finish }	// UE非対応品。

	public System.Action	eventAnimationFinished;	// アニメーション終了時のイベントをセットするように。

	public PlayType playType;
	public PlayDirection playDir;
	public string[] clipName;
	public bool deactivateWhenFinish = false;	// UE非対応品。オブジェクトを非表示にするのは、個別クラスでやること。
	public int animationLayer;	// Mecanim非対応品。

	public EventType eventType;	// アニメーション終了時、指定したイベントを実行する。UE非対応品
	public MonoBehaviour eventSendFor;
	public string methodToInvoke;

	private PlayDirection crntDir;

	void Awake()
	{
		foreach(var name in clipName)
		{
			// Every named clip is put on the same animationLayer.
			animation[ name ].layer = animationLayer;
		}

		// 進行方向は初期化
		crntDir = PlayDirection.Foward;

		// Only Rewind starts reversed; PingPong starts forward.
		if( playDir == PlayDirection.Rewind )
		{
			crntDir = PlayDirection.Rewind;
		}
	}

	public void Play()
	{
		// 単純な再生
		if( playType == PlayType.Queue )
		{
			foreach(var name in clipName)
			{
				animation.PlayQueued( name, QueueMode.CompleteOthers );
			}
		}
		else if( playType == PlayType.Single )
		{
			// 順方向
			if( crntDir == PlayDirection.Foward )
			{
				// 速度を合わせておく
				animation[ clipName[0] ].speed = Mathf.Abs( animation[ clipName[0] ].speed );

				// The speed sign is forced positive first, so a clip left reversed by an earlier
				// rewind plays forward again.
				animation.Play( clipName[0] );
			}
			// 逆再生
			else if( crntDir == PlayDirection.Rewind )
			{
				// 速度を合わせておく
				animation[ clipName[0] ].speed = -Mathf.Abs( animation[ clipName[0] ].speed );

				// A negative speed plays the clip backward from its current time.
				animation.Play( clipName[0] );
			}

			StartCoroutine( WaitForPlayEnd() );
		}
	}


	public void Stop()
	{
		foreach( var name in clipName )
		{
			animation.Stop( name );
		}
	}


	//	再生終了を待つ
	private IEnumerator WaitForPlayEnd()
	{
		while( animation.isPlaying ) yield return null;

		// 往復再生
		if( playDir == PlayDirection.PingPong )
		{
			// 順方向の場合
			if( crntDir == PlayDirection.Foward )
			{
				// 逆再生に切り替え
				crntDir = PlayDirection.Rewind;

				// 再生終了したので、正規化時間の終端に移動
				animation[ clipName[0] ].normalizedTime = 1.0f;

				// Calling Play again starts a fresh WaitForPlayEnd before this one exits, so the
				// reverse leg is the one that reaches the finish handling.
				Play();

				yield break;
			}
			else
			{
				// 順方向に戻す
				crntDir = PlayDirection.Foward;
			}
		}

		// アニメーション終了ごとに実行すべきイベントを処理
		if( eventType == EventType.Finish )
		{
			// The message is sent only when both a target and a method name are set.
			if( eventSendFor != null && !string.IsNullOrEmpty( methodToInvoke ) )
			{
				eventSendFor.SendMessage( methodToInvoke );
			}

			if( eventAnimationFinished != null )
			{
				eventAnimationFinished();
			}
		}
		// アニメーション終了時に、非表示にする
		if( deactivateWhenFinish )
		{
			gameObject.SetActive( false );
		}
    }
}
