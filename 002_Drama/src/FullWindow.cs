/*
 * Builds the frame that hosts full-screen windows: a prefab with a background root for content,
 * player resource counters, a fade animation and a close button. Awake hooks the close button to a
 * handler that plays the cancel sound and then calls whatever delegate the owner assigned. Update
 * calls SetStatus every frame, and SetStatus rewrites a label only when its cached value has
 * changed. FullWindowBase drives opening and closing through OpenFullWindow and CloseFullWindow,
 * and checks m_fader to learn when the fade has finished.
 */
using System;
using UnityEngine;

/// <summary>
/// フルウィンドウのベースクラス
/// </summary>
public class FullWindow : MonoBehaviour {

  [SerializeField]
  public Transform m_bg_root;

  [SerializeField]
  public UIEventListener m_close_button;

  [SerializeField]
  private UILabel m_stamina_label;
  [SerializeField]
  private UILabel m_gold_label;
  [SerializeField]
  private UILabel m_food_label;
  [SerializeField]
  private UILabel m_gem_label;

  [SerializeField]
  public UISprite m_bg;

  //コンテンツサイズを使うのにブラウズ系以外は未定義が多いので特殊バックボタン対応
  [SerializeField]
  public BackButtonSystem m_backbutton;

  /// <summary>
  /// Awake overwrites whatever is assigned here with the UIComponentFader on this same GameObject.
  /// </summary>
  public UIComponentFader m_fader;

  //クローズボタンが押された時のデリゲート
  private Action<GameObject> m_CloseButtonDelegate;
  public Action<GameObject> CloseButtonDelegate
  {
    get{ return m_CloseButtonDelegate;} 
    set{ m_CloseButtonDelegate = value;} 
  }

  /// <summary>
  /// Starting at -1 means the first SetStatus writes every present label whose value is not -1.
  /// </summary>
  private int m_crnt_gold = -1;
  private int m_crnt_food = -1;
  private int m_crnt_gem = -1;
  private int m_crnt_stamina = -1;

  public bool BgVisible
  {
    get
    {
      return m_bg.enabled;
    }
    set
    {
      m_bg.enabled = value;
    }
  }

  public UISprite FullWindowBg
  {
    get
    {
      return m_bg;
    }
  }

  /// <summary>
  /// Returns the FullWindow on the prefab root, which has no parent yet; the caller must place it,
  /// as FullWindowBase does.
  /// </summary>
  public static FullWindow Create()
  {
    string pre_path = "Assets/Resources/Prefabs/Interfaces/Common/common_full_window.prefab";
    UnityEngine.Object obj = ResourceLoader.Load(pre_path);
    GameObject go = GameObject.Instantiate(obj) as GameObject;
    FullWindow full_window = go.GetComponent<FullWindow>();
    return full_window;
  }

  void Awake()
  {
    m_close_button.onClick += OnClickCloseButton;
    m_fader = GetComponent<UIComponentFader>();
  }

  void OnDestroy()
  {
    m_CloseButtonDelegate = null;
  }

  /// <summary>
  /// Labels left null in the prefab are skipped. Stamina is printed as a plain number, while gold,
  /// food and gem go through SimFunc.GetResourcesStr. Gem reads UserDataManager.Cp.cp_total.
  /// </summary>
  public void SetStatus()
  {
    if(m_stamina_label != null && UserDataManager.Param.stamina != m_crnt_stamina){
      m_crnt_stamina = UserDataManager.Param.stamina;
      m_stamina_label.text = m_crnt_stamina.ToString();
    }
    if(m_gold_label != null && UserDataManager.Param.gold != m_crnt_gold){
      m_crnt_gold = UserDataManager.Param.gold;
      m_gold_label.text = SimFunc.GetResourcesStr(m_crnt_gold);
    }
    if(m_food_label != null && UserDataManager.Param.food != m_crnt_food){
      m_crnt_food = UserDataManager.Param.food;
      m_food_label.text = SimFunc.GetResourcesStr(m_crnt_food);
    }
    if(m_gem_label != null && UserDataManager.Cp.cp_total != m_crnt_gem){
      m_crnt_gem = UserDataManager.Cp.cp_total;
      m_gem_label.text = SimFunc.GetResourcesStr(m_crnt_gem);
    }
  }

  void Update()
  {
    SetStatus();
  }

  public void PlayAnim(bool forward)
  {
    if (forward) {
      m_fader.StartFade(UIComponentFader.DIRECTION.IN);
    } else {
      m_fader.StartFade(UIComponentFader.DIRECTION.OUT);
    }
  }

  /// <summary>
  /// 開くコールバック
  /// </summary>
  public void OpenFullWindow()
  {
    PlayAnim(true);
    // Refreshes the counters at once rather than waiting for the next Update.
    SetStatus();
  }

  /// <summary>
  /// 閉じるコールバック
  /// </summary>
  public void CloseFullWindow()
  {
    PlayAnim(false);
  }

  /// <summary>
  /// クローズボタンを押した時のデリゲート
  /// </summary>
  private void OnClickCloseButton(GameObject go)
  {
    // The cancel sound plays even when no delegate is set.
    SeManager.PlayCancel();

    if (m_CloseButtonDelegate != null)
    {
      m_CloseButtonDelegate(go);
    }
  }

  /// <summary>
  /// バックボタン別の生成
  /// </summary>
  [System.Serializable]
  public class BackButtonSystem
  {
    public GameObject backButtonRoot;
    public UIEventListener backButton;
    public GameObject deactivateGo;

    /// <summary>
    /// Assignment replaces any earlier onClick handler. Once backButton is active, FullWindowBase
    /// routes the Android back key to this same callback.
    /// </summary>
    public void Apply(UIEventListener.VoidDelegate backButtonCallback)
    {
      backButton.onClick = backButtonCallback;

      if (!backButtonRoot.activeSelf)
      {
        backButtonRoot.SetActive(true);
      }

      if (deactivateGo.gameObject.activeSelf)
      {
        deactivateGo.gameObject.SetActive(false);
      }

    }
  }
}
