/*
 * Runs the compose scene. A coroutine waits for data tables, then builds the top menu, a
 * full-screen bar whose close button drives back navigation, and the selection panel, all inside
 * one UI group. It then waits for asset bundles before handing itself to both panels as their
 * sequence manager. The current sequence (TOP, TRAINING or EVOLVE) is the shared state: ChangeSeq
 * switches which panel is shown and records it, and the back button or a back message reads it to
 * either leave the scene or return to TOP.
 */
using UnityEngine;
using System.Collections;

public class ComposeMain : SceneObject, Compose.IComposeSequenceManager
{
	private	ComposeTop		m_top;
	private	ComposeSelect	m_select;
	private	FullWindow		m_window;
	/// <summary>
	/// Last sequence accepted by ChangeSeq; the back handler reads it to choose between leaving the
	/// scene and returning to TOP.
	/// </summary>
	private	Compose.ComposeSeqence	m_crnt_seq;

	private	bool	m_load_finished;

	// GameObject
	public	FullWindow			TopBar	{ get{ return m_window; } }
	public	ComposeTop			Top		{ get{ return m_top; } }
	public	ComposeSelect		Select	{ get{ return m_select; } }

	/************************************************************/
	/*!
	 *  起動
	 *
	 *  @param  none
	 *  @retval none
	 */
	/************************************************************/
	private IEnumerator Start()
	{
		// Polls once per frame until DataTableManager reports loading done; nothing below runs
		// before that.
		while( DataTableManager.IsLoading() ){ yield return null; }

		UIManager.BeginGroup( "compose" );

		// メインUI
		GameObject	main_obj = UIManager.Create( "Assets/Resources/Prefabs/Interfaces/Compose/compose_main.prefab",
												 PANEL_TYPE.UI_MAIN, UIAnchor.Side.Center, null );
		m_top = main_obj.GetComponent<ComposeTop>();

		m_window = FullWindow.Create();
		m_window.BgVisible = false;
		m_window.CloseButtonDelegate = OnWindowBackButtonClicked;
		Transform	parent_tr = UIManager.GetAnchorTransform( PANEL_TYPE.UI_MAIN, UIAnchor.Side.Center );
		m_window.transform.parent		= parent_tr;
		m_window.transform.localScale	= Vector3.one;
		m_window.gameObject.name		= "compose_top_bar";
		UIManager.Manage( m_window.gameObject, true );

		// 選択UI
		GameObject	guild_obj = UIManager.Create( "Assets/Resources/Prefabs/Interfaces/Compose/compose_select.prefab",
												 PANEL_TYPE.UI_MAIN, UIAnchor.Side.Center, null );
		m_select = guild_obj.GetComponent<ComposeSelect>();

		// Must come after m_select is assigned, because the TOP case calls m_select.Close().
		ChangeSeq( Compose.ComposeSeqence.TOP );

		// アセットバンドルのロード待ち
		while( !AssetBundleManager.IsDone ){ yield return null; }
		// IsSceneLoadCompleted reports true only from here on.
		m_load_finished = true;
		// One extra frame passes after the load flag is set before the panels receive
		// OnBeginScene.
		yield return null;

		// 初期ロード
		m_top.OnBeginScene( this );
		m_select.OnBeginScene( this );

		UIManager.EndGroup();
		// OnDestroy pops this same object from StaticManager.
		StaticManager.Push( gameObject );
	}

	/************************************************************/
	/*!
	 *  破棄
	 *
	 *  @param  none
	 *  @retval none
	 */
	/************************************************************/
	private	void	OnDestroy()
	{
		StaticManager.Pop( gameObject );
	}

	/************************************************************/
	/*!
	 *  親トランスフォーム設定
	 *
	 *  @param  parent	親
	 *  @retval なし
	 */
	/************************************************************/
	public	static	HeroIcon	InstantiateHeroButton( Transform parent )
	{
		HeroIcon	icon	= HeroIcon.Create();
		GameObject	obj		= icon.gameObject;
		obj.transform.parent		= parent;
		obj.transform.localScale	= Vector3.one;
		obj.transform.localPosition	= Vector3.zero;
		return icon;
	}

	/// <summary>
	/// go is ignored, so SendMessageBack can call this with null.
	/// </summary>
	private	void	OnWindowBackButtonClicked( GameObject go )
	{
		switch( m_crnt_seq )
		{
		case Compose.ComposeSeqence.TOP:		SceneManager.BackScene( true, false );	break;
		case Compose.ComposeSeqence.TRAINING:	ChangeSeq( Compose.ComposeSeqence.TOP );break;
		case Compose.ComposeSeqence.EVOLVE:		ChangeSeq( Compose.ComposeSeqence.TOP );break;
		}
	}

    private void SendMessageBack()
	{
        // During the SIM_Training tutorial, a back request opens the quit confirmation instead of
        // navigating.
        if( TutorialManager.IsIngameTutorialPlaying( TutorialIngameDef.SIM_Training ) ) {
            ApplicationQuitConfirmDialog.Open();
        }
        else if( TopBar.m_close_button.GetComponent<UIButton>().isEnabled ) {
			OnWindowBackButtonClicked(null);
		}
		else
		{
			// When the bar's close button is disabled, the back request is forwarded to the
			// selection panel.
			m_select.SendMessageBack();
		}
	}

	public	override bool	IsSceneLoadCompleted(){ return m_load_finished; }

	/************************************************************/
	/*!
	 *  シーケンスを変更
	 */
	/************************************************************/
	public	void	ChangeSeq( Compose.ComposeSeqence seq )
	{
		switch( seq )
		{
		// If Close returns false the method returns early, so neither the top animation nor
		// m_crnt_seq changes.
		case Compose.ComposeSeqence.TOP:		if( !m_select.Close() ){ return; }	// ここでTRUEが帰ってくるのは選択画面が出てない時
												m_top.PlayAnim( true);		break;
		case Compose.ComposeSeqence.TRAINING:	m_top.PlayAnim( false );	m_select.Open( ComposeSelectType.Training, this );	break;
		case Compose.ComposeSeqence.EVOLVE:		m_top.PlayAnim( false );	m_select.Open( ComposeSelectType.Evolve, this );	break;
		}
		// A sequence value outside the three cases is recorded without changing any UI.
		m_crnt_seq = seq;
	}
}
