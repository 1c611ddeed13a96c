/*
 * A dialog that shows one ship object's silhouette, its current and next level and its upgrade
 * cost, and reports whether the player chose to upgrade. Open builds the window from its prefab,
 * stores the optional callback, opens it and fills it through SetInfo. The upgrade button reports
 * Accept and the close button reports Deny through eventWindowResponce, each then closing the
 * underlying window. OnClosed clears the static instance and the handler, then destroys the
 * window.
 */
using System;
using UnityEngine;

/// 船オブジェクトのステータス表示
public class SimObjInfoWindow : WindowContentBase
{
    /// INSTANCE
    private static SimObjInfoWindow instance;

    [SerializeField]
    public ShipObjInfoCell m_obj_info_cell;     // シルエットと枠

    [SerializeField]
    public UIButton m_upgrade_button;     // パワーアップボタン
    [SerializeField]
    public UILabel m_upgrade_label;       // パワーアップ費用ラベル
    [SerializeField]
    public UICustomLabel m_upgrading_label;    // 完成していた場合に表示するラベル
    [SerializeField]
    public UICustomLabel m_upgrade_cost;       // 費用

    [SerializeField]
    private UILabel m_now_level;           // いまのレベル 
    [SerializeField]
    private UILabel m_next_level;          // つぎのレベル

    public SvShipObjectOne m_obj_data;

    public SimShipInfoSubObjCell m_sub_obj_cell;


    /// ウィンドウが閉じた後に呼ばれるハンドラ
    public event Action<WindowResponse.Reply> eventWindowResponce;


    public static SimObjInfoWindow Instance
    {
        get { return instance; }
    }

    // Awake
    protected override void Awake()
    {
        // Only the first live window becomes Instance; any later one destroys its own GameObject.
        // Instance frees up again when the first window's OnClosed runs.
        base.Awake();
        // インスタンスを設定する
        if ( instance == null )
        {
            instance = this;
        }
        else
        {
            Destroy( gameObject );
        }
    }

    /// UIダイアログが開いたときに呼ばれます（派生先でオーバーライドしてください）
    protected override void OnOpend()
    {
        base.OnOpend();
    }

    /// UIダイアログが閉じたときに呼ばれます（派生先でオーバーライドしてください）
    protected override void OnClosed()
    {
        base.OnClosed();
        instance = null;
        // With the handler dropped, no reply is sent from this window after it has closed.
        eventWindowResponce = null;
        DestroyWindow();

    }

    /// <summary>
    /// 開く
    /// </summary>
    /// <param name="obj_data"></param>
    /// <param name="cell"></param>
    /// <param name="closed"></param>
    public static SimObjInfoWindow Open( SvShipObjectOne obj_data, SimShipInfoSubObjCell cell, System.Action<WindowResponse.Reply> closed = null )
    {
        // The callback is assigned, not added, so it replaces any handler; a null callback leaves
        // the event as it is. SetInfo runs after Open, so the fields are filled on the already
        // open window.
        SimObjInfoWindow window = WindowBase.Create<SimObjInfoWindow>( "Assets/Resources/Prefabs/Interfaces/Sim/sim_obj_info_window.prefab", PANEL_TYPE.UI_DIALOG, UIAnchor.Side.Center, null );
        if ( closed != null )
        {
            window.eventWindowResponce = closed;
        }

        // 開く
        window.Open();

        window.SetInfo( obj_data, cell );
        return window;
    }

    public void SetInfo( SvShipObjectOne obj_data, SimShipInfoSubObjCell cell )
    {
        m_obj_data = obj_data;
        m_sub_obj_cell = cell;

        m_obj_info_cell.SetupInfo( obj_data.obj_id, obj_data.level );

        // マスターデータから最大値を出す
        SvShipObjectData ship_data = BaseDataManager.GetSvShipObjectData( obj_data.obj_id );
        // The length of the master data's level array is the top level. With 5 entries, level 5
        // hides the upgrade controls, and any lower level shows the cost of the next one.
        int max_level = ship_data.level.Length;
        if ( obj_data.level == max_level )
        {
            //最大レベルに到達した場合，アップグレードボタン消して進化Lv到達中としておく
            SetLevelMax();
        }
        else
        {
            //レベルがマックス出ない場合の処理
            SetUpgradeButton( obj_data );
        }
        //レベルの進捗を表示
        SetLevel( obj_data.level, max_level );
        //タイトルをセット
        string title = Localization.Get( "SHIP_OBJ_TITLE" );
        // The localized title is a format string that takes the object's name.
        SetTitle( string.Format( title, ShipObjectUtil.GetObjName( obj_data.obj_id ) ) );

    }

    // パワーアップの進捗を表示 (現在〜最大)
    private void SetLevel( int now_level, int max_level )
    {
        string format = Localization.Get( "SHIP_OBJ_LEVEL" );

        m_now_level.text = string.Format( format, now_level );

        // The next level is capped at the top: level 2 of 5 shows 2 and 3, and level 5 of 5 shows
        // 5 and 5.
        int next_num = (now_level + 1) <= max_level ? (now_level + 1) : max_level;
        m_next_level.text = string.Format( format, next_num );
    }

    /// パワーアップのための情報を表示する
    private void SetUpgradeButton( SvShipObjectOne obj_data )
    {
        // 次のレベルの情報
        SvShipObjectLevelData obj_level_info = BaseDataManager.GetSvShipObjectLevelData( obj_data.obj_id, obj_data.level + 1 );
        // With no data for the next level, the labels and button keep their prefab state and no
        // click handler is set.
        if ( obj_level_info != null )
        {
            // 建築中ラベルを消しておく
            m_upgrading_label.gameObject.SetActive( false );

            // パワーアップラベルを表示する
            m_upgrade_label.gameObject.SetActive( true );
            m_upgrade_label.text = Localization.Get( "SHIP_OBJ_UPGRADE" );

            string str = Localization.Get( "SHIP_OBJ_UPGRADE_COST" );

            // 費用のラベルを作る
            m_upgrade_cost.SetTagText( string.Format( str, SimFunc.GetResourcesStr( obj_level_info.gold ) ) );

            // ボタンがおされたときの処理
            UIEventListener.Get( m_upgrade_button.gameObject ).onClick = OnClickUpgradeBtn;
        }
    }

    // 完成後の施設
    private void SetLevelMax()
    {
        // 各物を良い具合に整えたり
        m_upgrade_label.gameObject.SetActive( false );
        m_upgrade_cost.gameObject.SetActive( false );
        m_upgrading_label.gameObject.SetActive( true );

        m_upgrading_label.SetTagText( Localization.Get( "SHIP_OBJ_LEVEL_MAX" ) );

        // The button is disabled and its handler removed, so no upgrade can be triggered at the
        // top level.
        SetActiveButotn( m_upgrade_button.gameObject, false );
        UIEventListener.Get( m_upgrade_button.gameObject ).onClick = null;
    }

    // ボタンを操作する
    private void SetActiveButotn( GameObject button_obj, bool active )
    {
        // Every UIButton on the object is switched, since one GameObject may carry several.
        UIButton[] buttons = button_obj.GetComponents<UIButton>();
        foreach ( UIButton val in buttons )
        {
            val.isEnabled = active;
        }
    }

    // パワーアップボタンを押したときの処理
    protected void OnClickUpgradeBtn( GameObject go )
    {
        SeManager.PlaySelect();

        // Accept is reported before closing, so the caller acts while the window still exists.
        if ( eventWindowResponce != null )
        {
            eventWindowResponce( WindowResponse.Reply.Accept );
        }

        m_window.Close();
    }

    /// ウインドウを閉じるボタンが押されたら呼ばれる
    public override void Close()
    {
        // Plays the cancel sound and reports Deny, then closes the same way the upgrade button
        // does.
        SeManager.PlayCancel();
        if ( eventWindowResponce != null )
        {
            eventWindowResponce( WindowResponse.Reply.Deny );
        }
        m_window.Close();
    }
}
