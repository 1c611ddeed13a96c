/*
 * Collects the label of a clicked UI button and reports it, with the name of the current window,
 * to the tracking controller. The GameObject overload finds a label on the object, its parent or
 * its name, and filters clicks in the drama window. It then passes the label to the string
 * overload, which drops repeats and "bg" and honours the one-shot skip flag. Window opens set the
 * shared window name that later clicks are reported under.
 */
using UnityEngine;
using UnityEngine.UI;
using ExtensionMethods;

/// ボタンをクリックした際のTextを取得し、ログを送る
public static class ButtonClickTextFinder
{
    private static string _lastClick;
    private static GameObject _targetObject;
    /// <summary>
    /// One-shot flag: while set, the next string-based click is not tracked, and the flag is then
    /// cleared.
    /// </summary>
    private static bool _skipClick;
    private static string _buttonName = string.Empty;
    private static string _currentWindow = string.Empty;

    public static bool skipClick
    {
        get
        {
            return _skipClick;
        }
        set
        {
            _skipClick = value;
        }
    }

    /// ウインドウのセット
    public static void setCurrentWindow(string currentWindow)
    {
        _currentWindow = currentWindow.Replace("(Clone)", string.Empty);
    }

    /// ウインドウのセット とトラッキング開始
    /// つかいどころ ：' WindowBase.Open() 'で取得する
    public static void setOpenWindow(string openWindow)
    {
        setCurrentWindow(openWindow);
        Valletor.Scripts.Trackers.ValletorTrackingController.Instance.trackUIOpen(_currentWindow);
    }

    /// クリックイベント（生成前のボタン）
    public static void getClickInfo(string target)
    {
        target = target.Replace("(Clone)", string.Empty);

        // A target equal to the stored last click, or the background, is not tracked; the stored
        // click is cleared so the next click is compared afresh.
        if (string.Equals(_lastClick, target, System.StringComparison.Ordinal) || target == "bg")
        {
            _lastClick = null;
            return;
        }

        // Clicks that come before any window is set are reported under "Main Window".
        if (_currentWindow.IsNullOrEmpty())
        {
            _currentWindow = "Main Window";

        }

        if (    Valletor.Scripts.Trackers.ValletorTrackingController.Instance != null
            &&  !_skipClick)
        {
            Valletor.Scripts.Trackers.ValletorTrackingController.Instance.trackUIButtonPress(target, _currentWindow);
        }

        if (_skipClick) { _skipClick = false; }

        _buttonName = string.Empty;
    }

    /// クリックイベントの取得　（GameObjectを依存）
    public static void getClickInfo(GameObject target)
    {
        getName(target);

        // If the object and its children have no label, the parent is tried, and the object's own
        // name is the last fallback.
        if (_buttonName == string.Empty)
        {
            getName(target.transform.parent.gameObject);

            if (_buttonName == string.Empty)
            { _buttonName = target.name; }
        }

        //ダサいけどスキップは弾いている
        if (_currentWindow == "drama")
        {
            UILocalize text = null;
            text = target.GetComponentInChildren<UILocalize>();

            // In the drama window only the skip and log buttons are tracked; any other click
            // returns here without being tracked or recorded as the last click.
            if( text == null || (text.key != "SKIP" && text.key != "DRAMA_LOG" ))
            { return; } 
        }

        getClickInfo(_buttonName);
        _lastClick = target.name;
        _buttonName = string.Empty;
    }

    private static void getName(GameObject target)
    {
        // Each later match overwrites the earlier one, so a UILabel wins over a UICustomLabel,
        // which wins over a Text; if none is found, _buttonName keeps its previous value.
        Text text = target.GetComponentInChildren<Text>();

        if (text != null)
        {
            _buttonName = text.text;
        }

        UICustomLabel customLabel = target.GetComponentInChildren<UICustomLabel>();

        if (customLabel != null)
        {
            _buttonName = customLabel.text;
        }

        UILabel uiLabel = target.GetComponentInChildren<UILabel>();

        if (uiLabel != null)
        {
            _buttonName = uiLabel.text;
        }
    }
}
