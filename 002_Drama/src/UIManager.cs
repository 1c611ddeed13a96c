/*
 * Keeps a static registry of UI objects built from prefabs, places each one under a layer and
 * anchor of a root created at startup, and stacks panel depths so that newer panels on a layer
 * draw above older ones. Creation goes through Create, then _Instantiate, then Manage. Manage sets
 * the layer, assigns depth through UIPanelBundle, tags the object with the group set by
 * BeginGroup, and records it by instance ID. ClearGroup, DestroyUIObject and Unmanage take objects
 * out of the shared lists again. Touch input is locked through a nesting counter, and the raycast
 * helpers test screen points against a fixed set of layers. Initialize must run before any of
 * this, since it builds the root, the layer parents and the camera.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIManager : SingletonBase<UIManager>
{
    [System.Serializable]
    public class LayerDepth
    {
        public PANEL_TYPE type;
        public int depth;
    }
    /// <summary>
    /// Base depth for each panel type. UI_MAIN gets the default 0, and the last entry leaves its
    /// type at the enum default. GetLayerDepth takes the first entry whose lowercase type name
    /// matches.
    /// </summary>
    private static LayerDepth[] m_LayerDepth = new LayerDepth[] {
		new LayerDepth { type=PANEL_TYPE.UI_MAIN },
		new LayerDepth { type=PANEL_TYPE.UI_DIALOG, depth=700 },
		new LayerDepth { type=PANEL_TYPE.UI_DRAMA, depth=800 },
		new LayerDepth { depth=900 },
	};

    private static string m_CrntGroup;
    private static List<UIGroup> m_GroupList = new List<UIGroup>();
    private static List<Transform> m_LayerParents = new List<Transform>();
    private static List<UIPanelBundle> m_Panels = new List<UIPanelBundle>();
    private static UIRoot m_Root;
    private static System.Action m_InitializedDelegate;
    public static UIRoot DefaultUIRoot2D
    {
        get { return m_Root; }
    }

    /// <summary>
    /// Called once at the end of Initialize, so it must be assigned before the singleton wakes to
    /// have any effect.
    /// </summary>
    public static System.Action InitializedDelegate {
        get { return m_InitializedDelegate; }
        set { m_InitializedDelegate = value; }
    }

    /// <summary>
    /// Registry of managed objects keyed by GetInstanceID. Every lookup, destroy and unmanage call
    /// checks it first.
    /// </summary>
    private static Dictionary<int, GameObject> m_UiList = new Dictionary<int, GameObject>();

    #region 親子
    /// <summary>
    /// 親子
    /// </summary>
    public static void SetParent( Transform child, Transform parent )
    {
        // Setting parent keeps world placement, so local position and scale are saved and restored
        // to keep the values set relative to the parent.
        Vector3 cur_scale = child.localScale;
        Vector3 cur_pos = child.localPosition;

        child.parent = parent;

        child.localPosition = cur_pos;
        child.localScale = cur_scale;

        //表示が見切れないよう、同レイヤーにする
        Utility.SetLayerRecursively( child.gameObject, parent.gameObject.layer, true );
    }
    #endregion

    #region グループ

    /// <summary>
    /// Until EndGroup, every object passed to Manage gets a UIGroup tagged with this name, which
    /// ClearGroup later matches.
    /// </summary>
    public static void BeginGroup( string group ) { m_CrntGroup = group; }

    public static void EndGroup() { m_CrntGroup = null; }

    /// <summary>
    /// True only when the object itself is stored as a registry value. The check is a linear search
    /// over the values.
    /// </summary>
    public static bool IsExist( GameObject go ) {
       if (!(m_UiList.ContainsValue( go) ))
            return false;
        else 
            return true;
    }

    public static void ClearGroup( string group )
    {
        // Walks backwards because matching entries are removed from m_GroupList inside the loop.
        for( int i = m_GroupList.Count - 1; 0 <= i; i-- ){
            UIGroup group_com = m_GroupList[ i ];
            if( group_com == null ) { continue; }
            if( !group_com.IsEqualGroup( group ) ) { continue; }

            // 子グループは親につけ替える
            UIGroup[] groups = group_com.GetComponentsInChildren<UIGroup>();

            foreach( var ug in groups ) {
                if( ug == group_com ) { continue; }

                // Nested groups are moved up first so they stay alive when this group's object is
                // destroyed below.
                ug.transform.parent = group_com.transform.parent;
            }

            // The entry is dropped from all three registries before its object is destroyed.
            m_GroupList.Remove( group_com );
            m_UiList.Remove( group_com.gameObject.GetInstanceID() );
            m_Panels.Remove( group_com.gameObject.GetComponent<UIPanelBundle>() );

            GameObject.Destroy( group_com.gameObject );
        }
    }

    #endregion

    #region 
    public static void DestroyUIObject( GameObject go )
    {
        if( go == null ) { return; }
        DestroyUIObject( go.GetInstanceID() );
    }

    /// <summary>
    /// Does nothing for IDs that were not registered through Manage.
    /// </summary>
    public static void DestroyUIObject( int instance_id )
    {
        int key = (int)instance_id;

        if( !m_UiList.ContainsKey( key ) ) { return; }

        GameObject go = m_UiList[ key ];

        m_GroupList.Remove( go.gameObject.GetComponent<UIGroup>() );
        m_UiList.Remove( key );
        m_Panels.Remove( go.gameObject.GetComponent<UIPanelBundle>() );

        // In test mode the object is removed at once with DestroyImmediate. Otherwise Unity
        // destroys it at the end of the frame.
        if (TestDefine.TEST_MODE) {
            GameObject.DestroyImmediate(go);
        } else {
            GameObject.Destroy(go);
        }
        go = null;
    }
    #endregion


    #region レイヤー
    public static Transform GetLayerTransform( PANEL_TYPE layer )
    {
        // Panel types map to Unity layers by lowercase name. If no layer has that name,
        // NameToLayer gives -1, no parent matches, and null is returned.
        string strlayer = layer.ToString().ToLower();
        int nlayer = LayerMask.NameToLayer( strlayer );
        return GetLayerTransform( nlayer );
    }

    public static Transform GetLayerTransform( int layer )
    {
        // Layer parents are the ui_root children gathered in Initialize, matched by their
        // GameObject layer. The first match wins.
        foreach( var itr in m_LayerParents )
        {
            if( itr.gameObject.layer != layer )
            { continue; }
            return itr;
        }
        return null;
    }
    #endregion

    #region マルチタッチ
    /// <summary>
    /// Changes the UICamera on the root's camera, so it relies on Initialize having set
    /// m_MainCamera.
    /// </summary>
    public static void SetMultiTouch( bool enable )
    {
        if( SingletonBase<UIManager>.Instance == null )
        { return; }
        UICamera cam = m_MainCamera.GetComponent<UICamera>();
        cam.allowMultiTouch = enable;
    }
    #endregion

    #region タッチ
    /// <summary>
    /// Input flags read from the UICamera in Initialize and restored when touch is unlocked.
    /// </summary>
    static bool pre_use_mouse;
    static bool pre_use_touch;
    /// <summary>
    /// Nesting count of LockTouch calls. Input stays off while it is above zero.
    /// </summary>
    static int lockTouch = 0;

    private static Camera m_MainCamera;

    public static Camera MainCamera
    {
        get { return m_MainCamera; }
    }

    static void SetTouchEnable( bool enable )
    {
        if( m_MainCamera == null) {
            return;
        }
        UICamera uiCam_ = m_MainCamera.GetComponent<UICamera>();
        if( enable == true ) {
            uiCam_.useMouse = pre_use_mouse;
            uiCam_.useTouch = pre_use_touch;
        }
        else {
            uiCam_.useMouse = false;
            uiCam_.useTouch = false;
        }
    }

    /// <summary>
    /// Only the first of nested locks turns input off. For example, two locks need two unlocks
    /// before input returns.
    /// </summary>
    public static void LockTouch()
    {
        if( lockTouch == 0 )
		{ SetTouchEnable( false ); }
        lockTouch++;
    }

    public static void UnlockTouch()
    {
        lockTouch--;
        // Clamped so that extra unlocks cannot push the count below zero and delay later
        // re-enabling.
        if( lockTouch < 0 )
		{ lockTouch = 0;}
        if( lockTouch == 0 )
		{ SetTouchEnable( true ); }
    }

    /// <summary>
    /// Drops all nesting at once and restores the saved input flags.
    /// </summary>
    public static void ForceUnlockTouch()
    {
        lockTouch = 0;
        SetTouchEnable(true);
    }
    #endregion

    #region 生成
    /// <summary>
    /// Loads the prefab by path and places it under the anchor of the given layer.
    /// </summary>
    public static GameObject Create( string path, PANEL_TYPE layer = PANEL_TYPE.UI_MAIN, UIAnchor.Side anchor = UIAnchor.Side.Center, string name = null )
    {
        Object obj = ResourceLoader.Load( path );
        return Create( obj, layer, anchor, name );
    }

    public static GameObject Create( string path, Transform trs, string name = null )
    {
        Object obj = ResourceLoader.Load( path );
        return Create( obj, trs, name );
    }

    public static GameObject Create( Object obj, PANEL_TYPE layer = PANEL_TYPE.UI_MAIN, UIAnchor.Side anchor = UIAnchor.Side.Center, string name = null )
    {
        return _Instantiate( obj, layer, anchor, name );
    }

    /// <summary>
    /// A null parent falls back to the UI root.
    /// </summary>
    public static GameObject Create( Object obj, Transform trs, string name = null )
    {
        if( trs != null )
        { return _Instantiate( obj, trs, name ); }
        else
        { return _Instantiate( obj, m_Root.transform, name ); }
    }

    public static Transform GetAnchorTransform( PANEL_TYPE layer, UIAnchor.Side anchor )
    {
        //親の指定がない場合はRootを返す
        Transform layer_ancestor = GetLayerTransform( layer );
        // With no layer parent for this type, objects go directly under the root.
        if( layer_ancestor == null ){
            return m_Root.transform;
        }

        // Only direct children of the layer parent are searched for an anchor with the requested
        // side.
        foreach( Transform itr in layer_ancestor.transform ){
            UIAnchor itr_anchor = itr.gameObject.GetComponent<UIAnchor>();
            if( itr_anchor != null && itr_anchor.side == anchor )
                return itr;
        }

        //親の組みが存在しない場合は生成して返す
        string anchorString = string.Empty;
        switch( anchor )
        {
        case UIAnchor.Side.BottomLeft:  anchorString = "bottom_left" ; break;
        case UIAnchor.Side.Left:        anchorString = "left"         ; break;
        case UIAnchor.Side.TopLeft:     anchorString = "top_left"    ; break;
        case UIAnchor.Side.Top:         anchorString = "top"         ; break;
        case UIAnchor.Side.TopRight:    anchorString = "top_right"    ; break;
        case UIAnchor.Side.Right:       anchorString = "right"       ; break;
        case UIAnchor.Side.BottomRight: anchorString = "bottom_right"; break;
        case UIAnchor.Side.Bottom:      anchorString = "bottom"      ; break;
        case UIAnchor.Side.Center:      anchorString = "center"      ; break;
        // Any other side leaves the name as just anc_.
        default: break;
        }
        // The created anchor shares the layer parent's layer and uses the main camera, so later
        // calls find and reuse it in the search above.
        GameObject go = new GameObject( "anc_"+anchorString );
        go.transform.parent = layer_ancestor;
        go.layer = layer_ancestor.gameObject.layer;
        go.transform.localScale = Vector3.one;
        UIAnchor anchor_comp = go.AddComponent<UIAnchor>();
        anchor_comp.uiCamera = m_MainCamera;
        anchor_comp.side = anchor;
        return anchor_comp.transform;
    }
    #endregion

    #region レイキャスト
    /// <summary>
    /// レイキャストを飛ばしヒットした位置の情報を取る
    /// </summary>
    /// <param name="screen_pos"></param>
    /// <param name="hit"></param>
    /// <returns></returns>
    public static bool TryGetHit( ref Vector2 screen_pos, out RaycastHit? hit )
    {
        //ストーリーコマンド列の表示を作成に使用しているLayer
        int layers_bit = 1 << 25;
        // The mask covers layers 22 to 25. For example, 1 << 22 sets bit 22, so the ray ignores
        // every other layer.
        layers_bit |= 1 << 23;
        layers_bit |= 1 << 24;
        layers_bit |= 1 << 22;

        //指定座標をワールド座標に変換
        Ray ray = m_MainCamera.ScreenPointToRay( screen_pos );

        RaycastHit hit_info;
        // Casts with unlimited distance. The hit is passed to ButtonClickTextFinder before being
        // returned as a nullable value, and hit is null on a miss.
        if( Physics.Raycast( ray, out hit_info, float.PositiveInfinity, layers_bit ) )
        {
            hit = hit_info;
            ButtonClickTextFinder.getClickInfo(hit_info.transform.gameObject);
            return true;
        }
        hit = null;
        return false;
    }

    public static int GetLayerDepth( PANEL_TYPE layer )
    {
        // Compares by lowercase name, the same form that Manage gets from LayerMask.LayerToName.
        return GetLayerDepth( layer.ToString().ToLower() );
    }
    public static int GetLayerDepth( string layer_name )
    {
        foreach( var ld in m_LayerDepth )
        {
            if( ld.type.ToString().ToLower() == layer_name )
            { return ld.depth; }
        }

        // Unknown names get depth 0.
        return 0;
    }

    /// <summary>
    /// クリック処理
    /// </summary>
    /// <param name="screen_pos"></param>
    /// <returns></returns>
    public static bool IsHit( ref Vector2 screen_pos )
    {
        //ストーリーコマンド列の表示を作成に使用しているLayer
        int layers_bit = 1 << 25;
        layers_bit |= 1 << 23;
        layers_bit |= 1 << 24;
        layers_bit |= 1 << 22;

        //指定座標をワールド座標に変換
        Ray ray = m_MainCamera.ScreenPointToRay( screen_pos );

        RaycastHit hit;
        // Same mask and ray as TryGetHit, but only hit or miss is returned and nothing is passed
        // on.
        if( Physics.Raycast( ray, out hit, float.PositiveInfinity, layers_bit ) )
        {
            return true;
        }

        return false;
    }
    #endregion

    public static GameObject GetUIObject( GameObject go )
    {
        if( go == null ) { return null; }
        if( !m_UiList.ContainsKey( go.GetInstanceID() ) ) { return null; }

        // Returns the stored registry entry, which Manage records as the object itself.
        return m_UiList[ go.GetInstanceID() ];
    }

    public static GameObject GetUIObject( string name ){
        foreach( var itr in m_UiList.Values ) {
            // Skips entries that compare equal to null, as destroyed Unity objects do. The first
            // object with a matching name wins.
            if( itr == null ) { continue; }
            if( itr.name == name ) {
                return itr;
            }
        }
        return null;
    }

    public static void Manage( GameObject go, bool add_panel = true )
    {
        if( go == null ) { return; }

        // The object takes its parent's layer first, because the base depth below is read from
        // go.layer.
        if( go.transform.parent != null ) {
            Utility.SetLayerRecursively( go, go.transform.parent.gameObject.layer, true );
        }

        // Bundles whose objects were destroyed compare equal to null and are pruned so that they
        // no longer affect stacking.
        m_Panels.RemoveAll((i)=>{ return i == null; });
        UIPanel panel = go.GetComponent<UIPanel>();
        if( panel == null ){
            // With add_panel false, an object without a UIPanel gets no bundle and no depth
            // adjustment.
            if( add_panel ){
                panel = go.AddComponent<UIPanel>();
            }
        }

        if( panel != null ){
            UIPanelBundle panel_bundle = go.AddComponent<UIPanelBundle>();
            string layer_name = LayerMask.LayerToName( go.layer );
            int basis_depth = GetLayerDepth( layer_name );

            // Starts at the layer base and rises to the top of the highest bundle on the same
            // layer. Example: a base of 700 and one bundle with BasisDepth 700 and Thickness 5
            // give 705, so the new panel starts just above it.
            int add_depth = basis_depth;
            foreach( var other_panel in m_Panels ){
                if( go.layer == other_panel.gameObject.layer ){
                    int other_depth = other_panel.BasisDepth + other_panel.Thickness;
                    if( add_depth < other_depth ){
                        add_depth = other_depth;
                    }
                }
            }
            add_depth -= basis_depth;

            // Calculate shifts every child UIPanel onto this base and records their spread as
            // Thickness, which the next panel on this layer reads.
            panel_bundle.Calculate( basis_depth + add_depth );

            m_Panels.Add( panel_bundle );
        }

        if( !string.IsNullOrEmpty( m_CrntGroup ) ) {
            UIGroup crnt_group = go.AddComponent<UIGroup>();
            crnt_group.Group = m_CrntGroup;
            // The UIGroup component only carries the tag, so it is disabled.
            crnt_group.enabled = false;
            m_GroupList.Add( crnt_group );
        }

        // Managing the same object again overwrites its entry, because Dictionary.Add would throw
        // on the existing key.
        if( m_UiList.ContainsKey( go.GetInstanceID() ) )
        {
            //古いのは削除していいのかわからないので
            //消せなくします
            m_UiList[ go.GetInstanceID() ] = go;
        }
        else
        {
            m_UiList.Add( go.GetInstanceID(), go );
        }
    }

    /// <summary>
    /// Removes the object from the registries without destroying it.
    /// </summary>
    public static void Unmanage(GameObject go){
        int instanceID = go.GetInstanceID();

        if( !m_UiList.ContainsKey( instanceID ) ) { return; }

        m_GroupList.Remove(m_UiList[instanceID].GetComponent<UIGroup>());
        m_Panels.Remove(m_UiList[instanceID].GetComponent<UIPanelBundle>());
        m_UiList.Remove( instanceID );
    }

    public static void Unmanage(string name){
        List<GameObject> list__ = new List<GameObject>();
        // Matches are collected first because Unmanage removes from m_UiList, and changing a
        // Dictionary while enumerating it throws.
        foreach( var itr in m_UiList.Values ) {
            if( itr == null ) { continue; }
            if( itr.name == name ) {
                //こっちはそのままリストを回してるとRemove()でバグるのでリストに溜める
                list__.Add(itr);
            }
        }

        foreach (var itr in list__){
            Unmanage(itr);
        }
    }

    #region SingletonBase実装
    public void Clear()
    {
        // Keys are copied before the loop because DestroyUIObject removes each key from m_UiList.
        int[] keys = new int[m_UiList.Keys.Count];
        m_UiList.Keys.CopyTo( keys, 0 );
        foreach( var key in keys )
        {
            DestroyUIObject( key );
        }
    }
    #endregion
    public void Initialize()
    {
        // Static state outlives the instance, so it is reset before a new root is built.
        m_CrntGroup = null;
        m_LayerParents.Clear();
        m_Panels.Clear();
        m_UiList.Clear();
        m_GroupList.Clear();

        //UIRoot
        GameObject go = Instantiate( ResourceLoader.Load( "Assets/Resources/Prefabs/System/ui_root.prefab" ) ) as  GameObject;

		foreach( Transform tran in go.transform )
		{
			// Every child of the root except the camera becomes a layer parent for
			// GetLayerTransform.
			if( tran.name == "_camera" ){ continue; }
			m_LayerParents.Add( tran );
		}

		//UICameraを取得
		m_MainCamera = go.GetComponentInChildren<Camera>();
		UICamera uiCam_ = m_MainCamera.GetComponent<UICamera>();
		// These are the flags that SetTouchEnable restores.
		pre_use_mouse = uiCam_.useMouse;
		pre_use_touch = uiCam_.useTouch;

		// The root is parented under the manager so that Termination's child destruction removes
		// it.
		go.transform.parent = this.transform;
		go.name = "ui_root";
		m_Root = go.GetComponent<UIRoot>();

		//メッセージ
		UIInstantMessage.Instantiate();
		//パラメータ
		UIPlayerParameter.Instantiate();
		//素材消費
		ResourceConsumeManager.Initialize();
		//スピナー
		Spinner.Create();

        //コールバック
        if(InitializedDelegate != null){
            // Runs last, after the root and the helper systems above exist.
            InitializedDelegate();
        }
	}

    public void Termination()
    {
        m_CrntGroup = null;
        m_LayerParents.Clear();
        m_Panels.Clear();
        m_UiList.Clear();
        m_GroupList.Clear();
        m_Root = null;
        m_MainCamera = null;

        // Children are destroyed from the last index down, and this includes the ui_root built in
        // Initialize.
        for( int childIndex = this.transform.childCount - 1; 0 <= childIndex; childIndex-- )
        {
            var tran_ = this.transform.GetChild( childIndex );
            GameObject.Destroy( tran_.gameObject );
        }
    }

    #region SingletonBase実装
    /// <summary>
    /// Builds the UI when the singleton wakes. Destroying the singleton runs Termination.
    /// </summary>
    override protected void OnSingletonAwake()
    {
        Initialize();

    }
    override protected void OnSingletonDestroy(){

        Termination();
    }
    #endregion
    private static GameObject _Instantiate( Object obj, PANEL_TYPE layer, UIAnchor.Side anchor, string name )
    {
        Transform anchor_transform = GetAnchorTransform( layer, anchor );
        return _Instantiate( obj, anchor_transform, name );
    }

    private static GameObject _Instantiate( Object obj, Transform trs, string name )
    {
        GameObject go = Instantiate( obj ) as GameObject;

        //名称
        if( string.IsNullOrEmpty( name ) ) {
            // Unity appends (Clone) to instantiated names, and it is stripped when no name is
            // given.
            go.name = go.name.Replace( "(Clone)", string.Empty );
        }
        else {
            go.name = name;
        }

        //配置
        Vector3 cache_pos = go.transform.localPosition;
        // Local position, rotation and scale are cached and restored because reparenting keeps
        // world placement.
        Vector3 cache_rot = go.transform.localEulerAngles;
        Vector3 cache_scale = go.transform.localScale;
        go.transform.parent = trs;
        go.transform.localPosition = cache_pos;
        go.transform.localEulerAngles = cache_rot;
        go.transform.localScale = cache_scale;

        //追加
        Manage( go );

        // The object has been registered through Manage by now, so it already has its layer, depth
        // and group.
        return go;
    }
}
