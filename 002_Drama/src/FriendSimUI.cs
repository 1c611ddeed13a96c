/*
 * Builds the friend visit UI and handles taps on the 3D scene. Load creates the main UI and ship
 * info window in one UI group, then routes taps to OnTap, which opens the ship info window when a
 * ship is hit.
 */
using UnityEngine;


public class FriendSimUI : MonoBehaviour {

	#region SerializeField

	// タップを管理するオブジェクト
	[SerializeField]
	private SimTapManager	m_tap_manager = null;
	// フレンド訪問メインUI
	public FriendSimMainUI m_friend_sim_main_ui = null;
	// 艦の情報表示ウインドウオブジェクト
	public ShipInfoWindow	m_ship_info_window	= null;

	#endregion

	#region メソッド

	public void Load()
	{
		// UI作成グループ設定
		UIManager.BeginGroup("sim_friend");

		// メインUI作成
		GameObject obj = UIManager.Create("Assets/Resources/Prefabs/Interfaces/Sim/friend_sim_main_ui.prefab", PANEL_TYPE.UI_MAIN, UIAnchor.Side.Center);

		// 艦情報ウィンドウ
		m_ship_info_window = ShipInfoWindow.Create();

		// UI作成グループ終了
		UIManager.EndGroup();

		// メインUI取得
		m_friend_sim_main_ui	= obj.GetComponent<FriendSimMainUI>();

		// タップイベント初期化
		InitTapEvent();

		// Set after InitTapEvent clears every handler, so tap is the only input this scene
		// responds to.
		m_tap_manager.onTapEvent = OnTap;
	}


	public void InitTapEvent()
	{
		// タップイベントをクリア
		m_tap_manager.onTapEvent = null;

		m_tap_manager.onDragMoveEvent = null;
		m_tap_manager.onDragEndEvent = null;
		m_tap_manager.onLongPressEvent = null;
		m_tap_manager.onPressEvent = null;
		m_tap_manager.onReleaseEvent = null;
	}

	/// <summary>
	/// タップに対する処理
	/// </summary>
	public void OnTap(Vector2 pos)
	{
		// Taps that land on UI are ignored before any raycast.
		if (UIManager.IsHit(ref pos))
		{
			return;
		}



		RaycastHit hit;
		Ray ray = Camera.main.ScreenPointToRay(pos);
		// Only colliders on layer 17 are hit; the mask is the bit for that layer, 1 << 17.
		LayerMask mask = 1 << 17;
        if (Physics.Raycast(ray, out hit, float.PositiveInfinity, mask))
        {
        	GameObject obj = hit.collider.gameObject;

        	SimTapObject sim_tap_obj = obj.GetComponent<SimTapObject>();
        
            // 艦船の場合
			TAP_OBJ_TYPE tap_type = sim_tap_obj.m_obj_type;
			switch (tap_type)
			{
				// Only ships are handled; other tap types do nothing.
				case TAP_OBJ_TYPE.SHIP:
				{
					OnShipTap(sim_tap_obj);
				}
				break;
			}
		}

	}


	/// <summary>
	/// 艦船がタップされたときの処理
	/// </summary>
	/// <param name="obj">タップ対象の艦船オブジェクト</param>
	private void OnShipTap(SimTapObject obj)
	{
		SimShip ship = obj as SimShip;
		m_ship_info_window.OpenWindowFriend(ship.m_user_ship_id, null);
	}


	#endregion
}
