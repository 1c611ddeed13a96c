/*
 * Motion controller for the dragon ship. It defines four clip names and their control table,
 * starts in idle, and switches between walk and idle on the owner's move-start and stop events.
 */
using UnityEngine;


// ドラゴン用モーション
public class DragonShipMotion : ShipMotionController
{
	#region Constant Manager
	public const string IDLE = "idle";
	public const string WALK = "walk";
	public const string ATTACK = "attack1";
	public const string DEATH = "death";
	#endregion Constant Manager
	
	
	#region Valiable
	
	private static readonly MotionControllData[] s_motion_ctrl_datas = new[] {
		new MotionControllData( IDLE, true ),
		new MotionControllData( WALK, true ),
		new MotionControllData( ATTACK, true, IDLE, true ),
		new MotionControllData( DEATH, false )
	};
	#endregion Valiable
	
	
	#region Function
	
	public override void Init()
	{
		base.Init();
		// The base Init runs first, before these handlers are attached to the owner's events.
		m_owner.eventMoveStart		+= (pos) => PlayMotion( WALK );
		m_owner.eventStoped			+= () => PlayMotion( IDLE );
		
		PlayMotion( IDLE );
	}
	
	protected override MotionControllData[] GetMotionHandleData()
	{
		return s_motion_ctrl_datas;
	}

	#endregion Function
}
