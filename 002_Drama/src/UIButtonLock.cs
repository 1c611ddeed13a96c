/*
 * Base class for buttons that lock and unlock. Start calls the subclass's Apply, which decides the
 * state and calls ApplyButonState. That method turns buttonCollider on or off, swaps the two child
 * groups and sets the reason label. While the button is locked it also adds a BoxCollider of the
 * same size on this object, so a tap on the locked button still reaches this object; unlocking
 * destroys that collider again.
 */
using UnityEngine;

/// <summary>
/// ボタン活性/非活性を制御するスクリプト
/// </summary>
public abstract class UIButtonLock : MonoBehaviour
{
	#region SerializedField
	/// <summary>操作制限状態時にActiveになるオブジェクト</summary>
	public Transform activateChildrenWhenLock;

	/// <summary>操作制限状態時にInActiveになるオブジェクト</summary>
	public Transform inactivateChildrenWhenLock;

	/// <summary>操作制限状態時に表示するメッセージ</summary>
	public UILabel	lockReasonLabel;

	/// <summary>操作可能を判定するためのオブジェクト</summary>
	public BoxCollider buttonCollider;
	#endregion

	/// <summary>操作不能なボタンへのタップを検知するcollider</summary>
	protected BoxCollider m_tap_detector;

	public abstract void Apply();

	//MonoBehaviourメソッド
	protected virtual void Awake()
	{
		// When no collider is assigned, the first BoxCollider found on this object or its children
		// is used.
		if(buttonCollider == null)
			buttonCollider = gameObject.GetComponentInChildren<BoxCollider>();
	}

	protected virtual void Start()
	{
		Apply ();
	}

	protected virtual void OnDestroy()
	{

	}

	#region implementation
	protected void ApplyButonState(bool unlock, string reason_text = "")
	{
		//操作可能かどうかを制御
		buttonCollider.enabled = unlock;

		//activateChildrenWhenLock が Active でなく, inactivateChildrenWhenLock が Inactive でなくとも呼ばれるが, 字面通りなので.
		if(activateChildrenWhenLock != null)	activateChildrenWhenLock.gameObject.SetActive(!unlock);
		if(inactivateChildrenWhenLock != null)	inactivateChildrenWhenLock.gameObject.SetActive(unlock);
		
		if(!buttonCollider.enabled)
		{
			//操作不能の場合, 操作できないボタンをタップしたことを検知するcolliderを
			//自分自身に加える.
			if(m_tap_detector == null)
			{
				m_tap_detector = gameObject.AddComponent<BoxCollider>();
				// Only the size is copied, so the detector is centred on this object's own origin.
				m_tap_detector.size	= buttonCollider.size;
			}

		}
		else if(m_tap_detector != null)
		{
			//操作可能なボタンでは不要
			Destroy(m_tap_detector);
			m_tap_detector = null;
		}

		if(lockReasonLabel != null)
			lockReasonLabel.text = reason_text;
	}
	#endregion
}
