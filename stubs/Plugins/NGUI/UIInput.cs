// Stand-in for NGUI's UIInput: a text field. It holds its value (shown through its label, or the
// label's first text when empty), cut to characterLimit and filtered by onValidate / validation, runs
// onChange when the value changes and onSubmit on Submit() (or Return while selected). While selected it
// takes the text typed on the keyboard (Input.inputString).
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class UIInput : MonoBehaviour
{
    public enum Validation { None, Integer, Float, Alphanumeric, Username, Name }

    public delegate char OnValidate(string text, int charIndex, char addedChar);

    public static UIInput current;
    public static UIInput selection;

    public UILabel label;
    public Validation validation = Validation.None;
    public int characterLimit = 0;
    public Color activeTextColor = Color.white;
    public List<EventDelegate> onSubmit = new List<EventDelegate>();
    public List<EventDelegate> onChange = new List<EventDelegate>();
    public OnValidate onValidate;

    [SerializeField] [HideInInspector] protected string mValue;

    protected string mDefaultText = "";
    protected Color mDefaultColor = Color.white;
    bool mDoInit = true;

    public string defaultText
    {
        get { if (mDoInit) Init(); return mDefaultText; }
        set
        {
            if (mDoInit) Init();
            mDefaultText = value;
            UpdateLabel();
        }
    }

    public string value
    {
        get
        {
            if (mDoInit) Init();
            return mValue ?? "";
        }
        set
        {
            if (mDoInit) Init();
            string v = Validate(value ?? "");
            if (mValue == v) return;
            mValue = v;
            UpdateLabel();
            ExecuteOnChange();
        }
    }

    public bool isSelected { get { return selection == this; } }

    void Start()
    {
        if (mDoInit) Init();
    }

    // The label's first text and colour are what an empty field shows.
    protected void Init()
    {
        if (!mDoInit || label == null) return;
        mDoInit = false;
        mDefaultText = label.text;
        mDefaultColor = label.color;
        UpdateLabel();
    }

    // The text kept after the validators and the character limit.
    protected string Validate(string val)
    {
        if (string.IsNullOrEmpty(val)) return "";
        StringBuilder sb = new StringBuilder(val.Length);
        foreach (char c in val)
        {
            char ch = c;
            if (onValidate != null) ch = onValidate(sb.ToString(), sb.Length, ch);
            else if (validation != Validation.None) ch = Validate(sb.ToString(), sb.Length, ch);
            if (ch != 0) sb.Append(ch);
            if (characterLimit > 0 && sb.Length >= characterLimit) break;
        }
        return sb.ToString();
    }

    protected char Validate(string text, int pos, char ch)
    {
        switch (validation)
        {
            case Validation.Integer:
                if (ch >= '0' && ch <= '9') return ch;
                if (ch == '-' && pos == 0 && !text.Contains("-")) return ch;
                return (char)0;
            case Validation.Float:
                if (ch >= '0' && ch <= '9') return ch;
                if (ch == '-' && pos == 0 && !text.Contains("-")) return ch;
                if (ch == '.' && !text.Contains(".")) return ch;
                return (char)0;
            case Validation.Alphanumeric:
                return char.IsLetterOrDigit(ch) && ch < 128 ? ch : (char)0;
            case Validation.Username:
                if (ch >= 'A' && ch <= 'Z') return (char)(ch - 'A' + 'a');
                return (ch >= 'a' && ch <= 'z') || (ch >= '0' && ch <= '9') ? ch : (char)0;
            case Validation.Name:
                if (char.IsLetter(ch)) return pos == 0 || text[pos - 1] == ' ' ? char.ToUpperInvariant(ch) : char.ToLowerInvariant(ch);
                if (ch == ' ' && pos > 0 && text[pos - 1] != ' ') return ch;
                if (ch == '\'' && pos > 0 && !text.Contains("'")) return ch;
                return (char)0;
        }
        return ch;
    }

    protected void ExecuteOnChange()
    {
        if (current != null || !EventDelegate.IsValid(onChange)) return;
        current = this;
        try { EventDelegate.Execute(onChange); }
        finally { current = null; }
    }

    public void Submit()
    {
        if (current != null || !NGUITools.GetActive(this)) return;
        current = this;
        try { EventDelegate.Execute(onSubmit); }
        finally { current = null; }
    }

    public void UpdateLabel()
    {
        if (label == null) return;
        if (mDoInit) Init();
        if (string.IsNullOrEmpty(mValue))
        {
            label.text = mDefaultText;
            label.color = mDefaultColor;
        }
        else
        {
            label.text = mValue;
            label.color = activeTextColor;
        }
    }

    // UICamera selects the field that was pressed.
    protected virtual void OnSelect(bool isSelected)
    {
        if (isSelected) selection = this;
        else if (selection == this) selection = null;
    }

    void Update()
    {
        // Typed text is only appended at the end in this stub; unlike NGUI's UIInput, there is no
        // caret and no editing with Backspace or the arrow keys.
        if (isSelected && Input.inputString.Length > 0) value = value + Input.inputString;
        // Return always submits in this stub; NGUI's UIInput can be set to insert a new line
        // instead.
        if (isSelected && Input.GetKeyDown(KeyCode.Return)) Submit();
    }
}
