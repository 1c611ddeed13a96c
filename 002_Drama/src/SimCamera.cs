/*
 * Sets up the simulation-view camera from the initialPos data and forwards touch input to the
 * SimTapManager on the same object. Start reads the size limits, distance and pose, places the
 * camera, and only then calls the base Start. Drag, press, click and drag-end events go to the tap
 * manager callbacks that are set.
 */
using UnityEngine;

public class SimCamera : GameCamera
{
    //--------------
    //唯一格納物
    //--------------
    /// <summary>
    /// 初期座標
    /// </summary>
    public BtlCameraData initialPos;

    //--------------
    //その他
    //--------------
    /// <summary>
    /// このスクリプトが張り付いてるオブジェのUICameraコンポーネント
    /// </summary>
    UICamera m_ui_camera;

    /// <summary>
    /// カメラが誰のコンポーネントかが必要。。。
    /// </summary>
    SimTapManager m_tap_manager;

    /// <summary>
    /// ドラッグ移動を可能にするかどうか
    /// </summary>
    public bool DragMovable
    {
        get;
        set;
    }

    public override void Start()
    {
        m_ui_camera = this.gameObject.GetComponent<UICamera>();

        DragMovable = true;
        m_tap_manager = this.gameObject.GetComponent<SimTapManager>();
        // ORs layers 0, 17 and 18 into what the camera draws and layer 18 into what it sends UI
        // events to, keeping the existing bits.
        m_camera.cullingMask |= (1 << 0);
        m_camera.cullingMask |= (1 << 17);
        m_camera.cullingMask |= (1 << 18);
        m_ui_camera.eventReceiverMask |= (1 << 18);
        m_max_camera_size = initialPos.max_size;
        m_min_camera_size = initialPos.min_size;
        m_init_camera_size = initialPos.size;
        m_camera_distanse = initialPos.dist;
        CalcInitPosition();

        base.Start();
    }

    public override void Update()
    {	

        base.Update();
    }

    private Vector3 GetOffsetPos()
    {
        // Rotates the vector (width, height, depth) by the camera rotation. Column 3 of the
        // product is that rotated translation.
        Matrix4x4 heightMatrix = Matrix4x4.TRS(new Vector3(initialPos.width, initialPos.height, initialPos.depth), Quaternion.identity, Vector3.one);
        Matrix4x4 eyeMatrix = Matrix4x4.TRS(Vector3.zero, m_camera.transform.rotation, Vector3.one);
        return (eyeMatrix * heightMatrix).GetColumn(3);
    }

    private void CalcInitPosition() {
        // The rotation must be set first because GetOffsetPos and forward both read it. The camera
        // is then pulled back dist along its view direction from the rotated offset.
        m_camera.transform.rotation = Quaternion.Euler(initialPos.angle_x, initialPos.angle_y, initialPos.angle_z);
        Vector3 offsetPos = GetOffsetPos();
        Vector3 finalPos = offsetPos - m_camera.transform.forward * initialPos.dist;
        m_camera.transform.position = finalPos;
    }

    private void OnClick()
    {
        if (m_tap_manager.onTapEvent != null) {
            m_tap_manager.onTapEvent(UICamera.currentTouch.pos);
        }
    }

    public override void OnPress(bool isPressed)
    {
        base.OnPress(isPressed);
        if (isPressed) {
            if (m_tap_manager.onPressEvent != null) {
                m_tap_manager.onPressEvent(0, UICamera.currentTouch.pos);
            }
        }
    }

    public override void OnDrag(Vector2 delta) {

        //ドラッグ移動できない設定の場合は動かさない
        if (DragMovable) {
            base.OnDrag(delta);

            //出力オフセット量を約0に修正
            Vector3 offset = CalculateConstrainOffset();

            // If the drag left the camera outside its limits, it is pushed back, and momentum is
            // cleared so it stops coasting outward. Offsets shorter than about 0.003 are ignored.
            if (offset.sqrMagnitude > 0.00001f) {
                m_transform.position -= offset;
                m_momentum = Vector2.zero;
            }
        }

        // Listeners are told about the drag even when DragMovable is false.
        if (m_tap_manager.onDragMoveEvent != null) {
            m_tap_manager.onDragMoveEvent(Vector2.zero, delta);
        }

    }

    private void OnDragStart()
    {
    }

    private void OnDragEnd()
    {
        if (m_tap_manager.onDragEndEvent != null) {
            m_tap_manager.onDragEndEvent(UICamera.currentTouch.pos);
        }
    }

    public override void OnPinchMove(Vector2 fingerPos1, Vector2 fingerPos2, float delta)
    {
        base.OnPinchMove(fingerPos1, fingerPos2, delta);
    }
}
