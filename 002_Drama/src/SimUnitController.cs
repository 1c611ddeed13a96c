/*
 * Moves a unit in one of two ways and switches its walk and idle motions to match: around a course
 * of waypoints with idle pauses between them, or after a followed target in quest mode. Start
 * picks the mode by whether dest was set beforehand. Each frame, Update runs the current step held
 * in m_proc, and the mode functions swap that step.
 */
using UnityEngine;
using System.Collections;

public class SimUnitController : MonoBehaviour
{
    [HideInInspector] public SimChara m_chara;
    [HideInInspector] public SimUnitSpawnPointManager.Cource m_cource;
    [HideInInspector] public Transform dest;
    public  float   moveSpeed  = 7.0f;
    public  float   rotSpeed   = 7.0f;
    private float idlingSec = 5.0f;
    private Procedure m_proc = new Procedure();
    private Drama.TimeCounter timer;

    private bool isMoving;

    // Use this for initialization
    IEnumerator Start ()
    {
        // for Simulation
        if( dest == null ) {

            dest = m_cource.GetNextDest();

            // The first walk is delayed by a random 0.5 to 6 seconds (idlingSec * 1.2), staggering
            // when simultaneously started units set off.
            float sec = UnityEngine.Random.Range( 0.5f, idlingSec*1.2f );
            yield return new WaitForSeconds( sec );
            StartMove();
        }
        // for Quest
        else {
            // Quest mode overrides the inspector speed and runs Follow once immediately, before
            // the first Update.
            moveSpeed = 6.0f;
            isMoving = false;
            m_chara.PlayMotion( BTL_MOTION.IDLE );
            m_proc.Func = Follow;
            Follow();
        }
    }
    
    // Update is called once per frame
    void Update ()
    {
        m_proc.Execute();
    }

    /// <summary>
    /// Moves by speed times frame time and turns toward the step by at most rotSpeed * deltaTime
    /// radians; zeroing y keeps the unit upright. Returns the step so callers can tell whether the
    /// unit moved.
    /// </summary>
    Vector3 _Move (Vector3 moveDir)
    {
        Vector3 move = moveDir * moveSpeed * Time.deltaTime;
        transform.position  += move;

        Vector3 rot = Vector3.RotateTowards( transform.forward, move.normalized, rotSpeed*Time.deltaTime, 0 );
        rot.y = 0.0f;
        transform.rotation = Quaternion.LookRotation( rot );

        return move;
    }

    // -------------------------------------------
    // for QUEST
    // -------------------------------------------
    void Follow ()
    {
        Vector3 dir = dest.position - transform.position;
        
        // Within 5 units (25 squared) the unit stops. The motion is switched only when moving
        // starts or stops, so the animation is not restarted every frame.
        if (dir.sqrMagnitude < 25.0f) {
            dir = Vector3.zero;
        }
        else {
            dir.y = 0.0f;
            dir.Normalize();
        }

        Vector3 move = _Move( dir );
        if (isMoving) {
            if (move.sqrMagnitude == 0.0f) {
                m_chara.PlayMotion( BTL_MOTION.IDLE );
                isMoving = false;
            }
        }
        else {
            if (0.0f < move.sqrMagnitude) {
                m_chara.PlayMotion( BTL_MOTION.WALK );
                isMoving = true;
            }
        }
    }

    // -------------------------------------------
    // for Simulation
    // -------------------------------------------
    void Walk ()
    {
        Vector3 dir = dest.position - transform.position;
        dir.y = 0.0f;
        
        // 0.01 is a squared horizontal distance, so a waypoint counts as reached within 0.1 units,
        // or within this frame's step.
        if (dir.sqrMagnitude < 0.01f || dir.magnitude <= moveSpeed * Time.deltaTime) {
            // Snaps exactly onto the waypoint, then idles.
            transform.position += dir;
            StartIdle();
            return;
        }

        dir.Normalize();

        _Move( dir );
    }

    public void StartMove()
    {
        m_proc.Func = Walk;
        m_chara.PlayMotion( BTL_MOTION.WALK );
    }

    void StartIdle ()
    {
        // WaitIdle polls this timer each frame and heads for the next waypoint once idlingSec has
        // passed.
        timer = new Drama.TimeCounter( idlingSec, true );
        m_proc.Func = WaitIdle;
        m_chara.PlayMotion( BTL_MOTION.IDLE );
    }
    
    void WaitIdle ()
    {
        if( !timer.IsReached )
            return;

        dest = m_cource.GetNextDest();
        StartMove();
    }

    public void Stop()
    {
        // Clearing the step halts both modes until StartMove is called again.
        m_proc.Func = null;
        m_chara.PlayMotion( BTL_MOTION.IDLE );
    }
}
