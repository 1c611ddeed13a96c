// Stand-in for NGUI's UIPopupList: a drop-down choice. It holds its items and chosen value, shows the
// value on its text label, and runs onChange (with UIPopupList.current set) when the value changes.
// No list opens here; the value is chosen through value.
using System.Collections.Generic;
using UnityEngine;

public class UIPopupList : UIWidgetContainer
{
    public static UIPopupList current;

    public List<string> items = new List<string>();
    public UILabel textLabel;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    [HideInInspector] [SerializeField] string mSelectedItem;

    public string value
    {
        get { return mSelectedItem; }
        set
        {
            if (mSelectedItem == value) return;
            mSelectedItem = value;
            if (textLabel != null) textLabel.text = value;
            if (current == null)
            {
                current = this;
                try { EventDelegate.Execute(onChange); }
                finally { current = null; }
            }
        }
    }
}
