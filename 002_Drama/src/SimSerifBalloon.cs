/*
 * A world-space speech balloon. Begin turns it to face the way the main camera looks and plays its
 * clip forward; once the clip ends, the text types in. A tap after typing closes it by playing the
 * same clip backward, then hides it. m_proc holds the pending wait step and is advanced each
 * Update, and IsFinished is false from Begin until the balloon is hidden.
 */
using System;
using UnityEngine;

public class SimSerifBalloon : TalkBox
{
    public bool IsFinished { get; private set; }
    public Animation m_anim;
    public UITexture m_texture;

    private string m_cach_text;
    /// <summary>
    /// The balloon most recently begun, shared by all instances, used to stack the next one above
    /// it.
    /// </summary>
    private static GameObject s_prev_balloon;
    private Procedure m_proc = new Procedure();

    static SimSerifBalloon()
    {
    }
    protected override void Awake()
    {
        //レイヤーを変更する
        gameObject.layer = 18;
        NGUITools.AddWidgetCollider( gameObject );
        IsFinished = true;
        //アニメーションが未設定なら自身のものを使う
        if ( m_anim == null ) 
        {
            m_anim = gameObject.animation;
        }
        base.Awake();
    }

    private void CalcDepth()
    {
        // A balloon other than the last one adds the next free depth above the previous balloon to
        // every widget it owns, so it draws over the older one. The same balloon beginning twice
        // changes nothing.
        if( s_prev_balloon != null && s_prev_balloon != gameObject )
        {
            int depth = NGUITools.CalculateNextDepth( s_prev_balloon );
            foreach( UIWidget widget in gameObject.GetComponentsInChildren<UIWidget>() )
            {
                widget.depth += depth;
            }
        }
        s_prev_balloon = gameObject;
    }

    /// <summary>
    /// 吹き出しを表示し、担当クルーの画像をセットする
    /// </summary>
    /// <param name="text">表示するコメント</param>
    /// <param name="work">担当</param>
    public void Begin( string text, CrewWork work )
    {
        Begin( text );
        CrewTexture.AttachTo( m_texture, work.Visual, CrewTexture.Size.S, true );
    }
    public void Begin( string text )
    {
        transform.rotation = Quaternion.LookRotation( Camera.main.transform.forward );
	    SetEnable( true );
        // The label is emptied so that no old text shows while the open clip plays.
        m_label.text = string.Empty;
        gameObject.SetActive( true );
        //①吹き出しが表示されていて操作可能→IsFinishedはfalse
        IsFinished = false;
        
        //コメント保持しておく
        m_cach_text = text;

        string anim_name = m_anim.clip.name;
        m_anim[anim_name].speed = 1.0f;
        m_anim[anim_name].normalizedTime = 0.0f;
        m_anim.Play();
        m_proc.Func = WaitForAnimEnd_Begin;

        //次のシリフに変わった際に吹き出しの表示が混ざらないようにする
        CalcDepth();

    }

    private void WaitForAnimEnd_Begin()
    {
        // Polled each frame through m_proc until the clip stops.
        if( m_anim.isPlaying == true ) return;
        SetText( m_cach_text, true );
        m_proc.Func = null;
    }

    /// タッチで吹き出しを消して次のイベントに進める
    private void OnClick()
    {
        if( IsTyping ) return;
        // Taps are ignored while text is still typing or a clip step is pending.
        if( m_proc.Func != null ) return;

        CloseBalloon();
    }

    /// セリフ表示終了時に、閉じるアニメを再生
    private void CloseBalloon()
    {
        string anim_name = m_anim.clip.name;
        // Speed -1 from normalized time 1 plays the open clip in reverse from its end.
        m_anim[anim_name].speed = -1.0f;
        m_anim[anim_name].normalizedTime = 1.0f;
        m_anim.Play();
        m_proc.Func = WaitForAnimEnd_Finish;
    }

    /// 閉じるアニメーション終了時に、吹き出しを非表示
    private void WaitForAnimEnd_Finish()
    {
        if( m_anim.isPlaying == true ) return;
        SetText( string.Empty, false );

        gameObject.SetActive( false );
        //②吹き出しが非表示で操作不可→IsFinishedはtrue
        IsFinished = true;
        m_proc.Func = null;
    }

    protected override void Update()
    {
        base.Update();
        m_proc.Execute();
    }

    public static SimSerifBalloon Create()
    {
        UnityEngine.Object obj = ResourceLoader.Load( "Assets/Resources/Prefabs/Interfaces/Sim/sim_serif_balloon.prefab" );
        GameObject go = ( GameObject ) Instantiate( obj );
        // Returns null if the prefab has no SimSerifBalloon.
        return go.GetComponent<SimSerifBalloon>();
    }
}
