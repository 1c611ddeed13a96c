/*
 * Manages a singleton spinner icon shown while connecting, downloading or loading. Create
 * instantiates the prefab under the centre anchor of the system layer and, when an instance
 * already exists, places the new object at that instance's offset. OnSingletonAwake hides it at
 * once. Activate sets the localized label and shows either the downloading node or the connecting
 * node, and Deactivate hides the whole object. Enabling the object locks the back key through
 * StaticManager and disabling it unlocks it, so showing and hiding also lock and unlock the key.
 */
using UnityEngine;

/// <summary>
/// 通信待機中のスピンアイコン
/// </summary>
public class Spinner : SingletonBase<Spinner>
{
	#region enum
	public enum Msg
	{
		Connecting,
		Downloading,
		Loading
	}
	#endregion

	public UILabel		label;
	public GameObject	downloading_node;
	public GameObject	connecting_node;

	public Vector2		offset = new Vector2(-35.0f, -35.0f);

	/// <summary>
	/// このクラスが必要な時毎回シーンにロードし直します
	/// </summary>
	public static void Create()
	{
        const string path = "Assets/Resources/Prefabs/Interfaces/Common/spinner_icon.prefab";
		Transform anchor = UIManager.GetAnchorTransform(PANEL_TYPE.UI_SYSTEM, UIAnchor.Side.Center);

		Object	prefab	= ResourceLoader.Load(path);
		GameObject go = GameObject.Instantiate(prefab) as GameObject;
		go.transform.parent = anchor;
		go.transform.localScale = Vector3.one;
		// When no instance exists yet, the new object keeps the prefab's local position.
		if(Instance != null)
			go.transform.localPosition = new Vector3(Instance.offset.x, Instance.offset.y);
	}

	protected override void OnSingletonAwake()
	{
		base.OnSingletonAwake();
		Deactivate();
	}

	protected override void OnSingletonDestroy()
	{
		base.OnSingletonDestroy();
	}

	void OnEnable()
	{
		StaticManager.LockBackKey();
	}

	void OnDisable()
	{
		StaticManager.UnlockBackKey();
	}

	/// <summary>
	/// 文字の設定
	/// </summary>
	public void SetMessage(Msg msg)
	{
		if(label != null)
		{
			switch(msg)
			{
			case Msg.Connecting:       label.text = Localization.Get("CONNECTING"); break;
			case Msg.Downloading:      label.text = Localization.Get("DOWNLOADING");  break;
			case Msg.Loading:          label.text = Localization.Get("LOADING");        break;
			default:    break;
			}
		}
	}

	/// <summary>
	/// 表示・非表示
	/// </summary>
	public void SetActive(bool sw, Msg msg)
	{
		// Changing the object's active state fires OnEnable or OnDisable, which locks or releases
		// the back key.
		Instance.gameObject.SetActive(sw);

		if(sw)
		{
			// Only Downloading shows the downloading node; Connecting and Loading both use the
			// connecting node.
			if(msg == Msg.Downloading)
			{
				Instance.connecting_node.SetActive(false);
				Instance.downloading_node.SetActive(true);
			}
			else
			{
				Instance.connecting_node.SetActive(true);
				Instance.downloading_node.SetActive(false);
			}
		}
	}

	/// <summary>
	/// 表示・非表示
	/// </summary>
	public static void Activate(Msg msg)
	{
		Instance.SetMessage(msg);
		Instance.SetActive(true, msg);
	}

	/// <summary>
	/// 表示・非表示
	/// </summary>
	public static void Deactivate()
	{
		// The message is ignored when hiding; Connecting only fills the parameter.
		Instance.SetActive(false, Msg.Connecting);
	}
}
