/*
 * Creates the full-screen drama collection window from its prefab and opens it. On Start it hands
 * the window's fader and full window to the top page, which starts the chain of pages; the other
 * overrides only call the base class.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ドラマコレクションウィンドウ。外装
/// </summary>
public class DramaCollectionWindow : FullWindowBase {
  public TopPage top_page;
  public UIComponentFader fader;

  public static DramaCollectionWindow Create() {
    var win = CreateContentAndFullWindow( "Assets/Resources/Prefabs/Interfaces/DramaCollection/drama_collection.prefab", PANEL_TYPE.UI_DIALOG );
    win.SetActiveFullWindow( true );
    win.SetDelegate();
    win.Open();
    // The created window is cast to this type for the caller.
    return (DramaCollectionWindow)win;
  }

  protected override void Awake() {
    base.Awake();
  }

  void Start() {
    top_page.Init( fader, m_full_window );
  }

  protected override void OnDestroy() {
    base.OnDestroy();
  }

  protected override void Update() {
    base.Update();
  }

  protected override void OnClickClose( GameObject go ) {
    base.OnClickClose( go );
  }

  protected override void OnOpen() {
    base.OnOpen();
  }
  protected override void OnOpened() {
    base.OnOpened();
  }
}
