/*
 * Wraps a content object inside a FullWindow frame and runs it as a WindowSystem window. Both
 * factories create the frame, parent the content under m_bg_root, attach the frame to a UIManager
 * anchor, and return the content's FullWindowBase with the frame hidden. SetDelegate must be
 * called to connect the close button and the opened and closed callbacks. When opened, this window
 * disables SceneObject and hides the scene's mesh objects. On close it restores them, then waits
 * for the fade-out to finish before calling Closing.
 */
using System;
using System.IO;
using UnityEngine;

/// <summary>
/// フルウィンドウのベースクラス
/// </summary>
public class FullWindowBase : WindowSystem {

  public FullWindow m_full_window;

  /// <summary>
  /// These are the renderers hidden by OnOpened. OnClose reactivates them, and the array is kept
  /// until the next OnOpened.
  /// </summary>
  private MeshRenderer[] models;

  /// <summary>
  /// フルウィンドウとバックグラウンドのキャラとの生成
  /// </summary>
  public static FullWindowBase CreateContentAndFullWindow( string path, PANEL_TYPE panel = PANEL_TYPE.UI_DIALOG )
  {
    FullWindow full_window = FullWindow.Create();

    UnityEngine.Object obj = ResourceLoader.Load(path);

    GameObject go = GameObject.Instantiate(obj) as GameObject;
    go.transform.parent = full_window.m_bg_root;
    // Assigning a parent keeps the world scale, so the local scale is reset to match the new
    // parent.
    go.transform.localScale = Vector3.one;

    // Instantiate appends "(Clone)", so a prefab named "shop" yields a frame named
    // "shop(Clone)_full_window".
    full_window.name = go.name + "_full_window";

    //親子設定
    Transform parent = UIManager.GetAnchorTransform( panel, UIAnchor.Side.Center );
    full_window.gameObject.transform.parent = parent;
    full_window.gameObject.transform.localScale = Vector3.one;

    UIManager.Manage( full_window.gameObject, true );

    // The prefab root must carry a FullWindowBase; otherwise ret is null and the next line throws.
    FullWindowBase ret= go.GetComponent<FullWindowBase>();
    ret.m_full_window = full_window;
    // The frame stays hidden until SetActiveFullWindow(true) is called.
    ret.SetActiveFullWindow(false);

    return ret;

  }

  /// <summary>
  /// フルウィンドウとバックグラウンドのキャラとの生成
  /// </summary>
  public static FullWindowBase CreateFullWindow( GameObject content, PANEL_TYPE panel = PANEL_TYPE.UI_DIALOG )
  {
    FullWindow full_window = FullWindow.Create();

    content.transform.parent = full_window.m_bg_root;
    content.transform.localScale = Vector3.one;

    full_window.name = content.name + "_full_window";

    //親子設定
    Transform parent = UIManager.GetAnchorTransform( panel, UIAnchor.Side.Center );
    full_window.gameObject.transform.parent = parent;
    full_window.gameObject.transform.localScale = Vector3.one;

    UIManager.Manage( full_window.gameObject, true );

    FullWindowBase ret = content.GetComponent<FullWindowBase>();
    ret.m_full_window = full_window;
    ret.SetActiveFullWindow(false);

    return ret;
  }

  public void SetDepth( GameObject content, UIWidget widget )
  {
    SetDepth( content, widget.depth );
  }

  /// <summary>
  /// Each widget's depth is shifted by depth + 1. For example, a widget at 3 with depth 10 ends at
  /// 14. Inactive children are not found, so they are not shifted.
  /// </summary>
  public void SetDepth( GameObject content, int depth )
  {
    UIWidget[] widgets = content.GetComponentsInChildren<UIWidget>();
    foreach( UIWidget widget in widgets )
    {
      widget.depth += depth + 1;
    }
  }

  /// <summary>
  /// デリゲート設定
  /// </summary>
  public void SetDelegate()
  {
    m_full_window.CloseButtonDelegate = OnFullWindowCloseButton;
    // The callbacks are added with +=, so calling this twice runs them twice. OnClosed nulls both
    // delegates, so SetDelegate has to be called again before the next open.
    ClosedDelegate += ( OnClosed );
    OpenedDelegate += ( OnOpened );
  }

  //オーバーライドコールバック

  protected override void OnOpen()
  {
    m_full_window.OpenFullWindow();
  }

  protected virtual void OnFullWindowCloseButton(GameObject go)
  {
    Close();
  }

  protected override void OnClose()
  {
    m_full_window.CloseFullWindow();

    // When WaitForAnimEnd runs, it calls Closing only after the frame's fader has stopped, so the
    // close completes after the fade-out.
    m_Proc.Func = WaitForAnimEnd;
    if(SingletonBase<SceneObject>.Instance != null){
      SingletonBase<SceneObject>.Instance.enabled = true;
    }
    if(models != null){
      foreach(MeshRenderer model in models){
        // Objects destroyed while the window was open compare equal to null and are skipped.
        if(model != null){
          model.gameObject.SetActive(true);
          SimChara[] charas = model.transform.GetComponentsInChildren<SimChara>();
          foreach(SimChara chara in charas){
            chara.PlayIdleMotion();
          }
        }
      }
    }
  }

  private void WaitForAnimEnd()
  {
    if (!m_full_window.m_fader.IsFading)
    {
      Closing();
    }
  }

  protected virtual void OnOpened() 
  {
    if(SingletonBase<SceneObject>.Instance != null){
      SingletonBase<SceneObject>.Instance.enabled = false;
    }
    if(SingletonBase<SceneManager>.Instance != null){
      // GetComponentsInChildren skips inactive objects, so meshes that were already hidden are
      // neither captured nor reactivated.
      models = SingletonBase<SceneManager>.Instance.gameObject.GetComponentsInChildren<MeshRenderer>();
      foreach(MeshRenderer model in models){
        model.gameObject.SetActive(false);
      }
    }
  }

  protected virtual void OnClosed()
  {
    ClosedDelegate = null;
    OpenedDelegate = null;
    SetActiveFullWindow(false);
  }

  public void DestroyFullWindow()
  {
    // The content is parented under the frame, so destroying the frame removes the content too.
    UIManager.DestroyUIObject(m_full_window.gameObject);
  }

  public void SetActiveFullWindow(bool active)
  {
    m_full_window.gameObject.SetActive(active);
  }

  protected override void OnAndroidBackKey_DefaultAction()
  {
    // 専用バックボタンが指定されていた場合は、専用のものに任せる
    if (m_full_window.m_backbutton.backButton.isActiveAndEnabled)
    {
      // isActiveAndEnabled requires the button's GameObject to be active, which
      // BackButtonSystem.Apply ensures. The back key then calls the same onClick as a tap.
      m_full_window.m_backbutton.backButton.onClick(m_full_window.m_backbutton.backButton.gameObject);
    }
    else
    {
      base.OnAndroidBackKey_DefaultAction();
    }
  }

}
