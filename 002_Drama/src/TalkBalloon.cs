/*
 * A speech balloon text box with three styles, each with its own sprite, size, arrow position and
 * animation. SetBalloon applies a style's look, and Open plays that style's animation. Close plays
 * the normal animation backwards, and Update disables the box once that reverse playback ends. The
 * static helpers map a size code to a font size and a speed.
 */
using System;
using UnityEngine;
using Drama;

public class TalkBalloon : TalkBox
{
	public string m_normal_spr_name = string.Empty;
	public string m_normal_anim_name = string.Empty;
	public string m_shock_spr_name = string.Empty;
	public string m_shock_anim_name = string.Empty;
	public string m_think_spr_name = string.Empty;
	public string m_thing_anim_anme = string.Empty;
    public Vector2 m_normal_dimensions = new Vector2(600.0f, 134.0f);
    public Vector2 m_shock_dimensions = new Vector2(640.0f, 180.0f);
    public Vector2 m_think_dimensions = new Vector2(640.0f, 180.0f);
    public Vector2 m_arrow_normal_pos = new Vector2(250.0f, -10.0f);
    public Vector2 m_arrow_shock_pos = new Vector2(250.0f, -20.0f);
    public Vector2 m_arrow_think_pos = new Vector2(240.0f, -40.0f);
    public bool m_think_flip = false;
    public BALLOON_TYPE Type { get; private set; }
    public bool IsClosing { get { return m_is_closing; } }

    private bool m_is_closing = false;
    private UISprite.Flip m_defualt_flip;

    #region unity methods
    protected override void Awake()
    {
        // Captured before SetBalloon so NORMAL and SHOCK can restore the starting flip.
        m_defualt_flip = m_bg.flip;
        SetBalloon(BALLOON_TYPE.NORMAL);
        // Set here as well because SetBalloon moves the arrow only when the sprite name changes.
        ChangeArrowPosition(m_arrow_normal_pos);
        base.Awake();
    }
    #endregion

    public override void SetText(string str, bool do_typing)
    {
        // Colours the text before the base class displays it.
        ColorCode.ApplyColor_String(ref str, ColorType.ValletorBlack);
        base.SetText(str, do_typing);
    }

    public virtual void SetBalloon(BALLOON_TYPE balloon_type)
    {
        Type = balloon_type;
        string spr_name = string.Empty;
        Vector2 dimensions = m_normal_dimensions;
        Vector2 arrow_pos = m_arrow_normal_pos;

        switch (balloon_type) {
            case BALLOON_TYPE.NORMAL:
                spr_name = m_normal_spr_name;
                dimensions = m_normal_dimensions;
                arrow_pos = m_arrow_normal_pos;
                m_bg.flip = m_defualt_flip;
                break;
            case BALLOON_TYPE.SHOCK:
                spr_name = m_shock_spr_name;
                dimensions = m_shock_dimensions;
                arrow_pos = m_arrow_shock_pos;
                m_bg.flip = m_defualt_flip;
                break;
            case BALLOON_TYPE.THINK:
                spr_name = m_think_spr_name;
                dimensions = m_think_dimensions;
                arrow_pos = m_arrow_think_pos;
                // THINK flips both axes only when m_think_flip is set; otherwise the current flip
                // is kept, not reset to the default.
                if (m_think_flip == true) {
                    m_bg.flip = UISprite.Flip.Both;
                }
                break;
            default:
                break;
        }

        // Size and arrow change only along with the sprite name, so styles that share a sprite
        // keep the earlier size and arrow. Example: if SHOCK and THINK use the same sprite,
        // switching from SHOCK to THINK leaves the arrow at the default (250, -20) instead of
        // (240, -40).
        if (m_bg.spriteName != spr_name) {
            m_bg.spriteName = spr_name;
            m_bg.width = (int)dimensions.x;
            m_bg.height = (int)dimensions.y;
            ChangeArrowPosition(arrow_pos);
        }
    }

    public void Animate(BALLOON_TYPE balloon_type)
    {
        string anim_name = string.Empty;
        switch (balloon_type) {
            case BALLOON_TYPE.NORMAL:
                anim_name = m_normal_anim_name;
                break;
            case BALLOON_TYPE.SHOCK:
                anim_name = m_shock_anim_name;
                break;
            case BALLOON_TYPE.THINK:
                anim_name = m_thing_anim_anme;
                break;
            default:
                break;
        }
        if (animation != null)
        {
            animation[anim_name].speed = 1.0f;
            animation.Play(anim_name);
        }
    }
	
    public void Open(BALLOON_TYPE balloon_type)
    {
        m_is_closing = false;
        Animate(balloon_type);
    }

    public void Close()
    {
        if (!m_is_closing)
        {
            // Plays the normal animation backwards from its end, whichever style was opened;
            // calling again while already closing does not restart it.
            animation[m_normal_anim_name].normalizedTime = 1.0f;
            animation[m_normal_anim_name].speed = -1.0f;
            animation.Play(m_normal_anim_name);
        }
        m_is_closing = true;

        HideArrow();
    }

    #region unity methods
    protected override void Update()
    {

        base.Update();

        // Once the reverse animation has stopped, the closing flag is cleared and the box
        // disabled.
        if (m_is_closing && !animation.isPlaying) {
            m_is_closing = false;
            SetEnable(false);
        }
    }
    #endregion

    /// <summary>
    /// Size code -1 gives 18, 1 gives 26, and any other code gives 22.
    /// </summary>
    public static int GetFontSize(int size)
    {
        if (size == -1) {
            return 18;
        }
        if (size == 1) {
            return 26;
        }
        return 22;
    }

    /// <summary>
    /// Uses the same size codes as GetFontSize: -1 gives 30, 1 gives 50, and any other code gives
    /// 100000.
    /// </summary>
    public static int GetSpeed(int size)
    {
        if (size == -1) {
            return 30;
        }
        if (size == 1) {
            return 50;
        }
        return 100000;
    }
}
