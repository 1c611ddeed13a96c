/*
 * Drives time-based interpolation. Linear turns the real time elapsed since Start into a Ratio
 * from 0 to 1. LinearColor maps that Ratio onto the from-to colour range and writes the result to
 * every registered widget. Start must come before Update, and Update is called each frame.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Drama
{
	/// <summary>
	/// 線形補間クラス
	/// </summary>
	public class Linear
	{
		public float Ratio { get; private set; }
		private float m_per_add;                    //毎秒あたり増加量
		private float m_realtime_start;             //開始時の時刻

		public Linear()
		{
			Ratio = 1.0f;
			m_per_add = 0.0f;
		}

		/// <summary>
		/// 線形補間を開始する
		/// </summary>
		/// <param name="seconds">補間にかかる時間</param>
		public virtual void Start( float seconds )
		{
			Ratio = 0.0f;
			// Rate per second: 2 seconds gives 0.5, so one second after Start, Ratio is 0.5.
			m_per_add = 1.0f / seconds;
			m_realtime_start = Time.realtimeSinceStartup;
		}

		/// <summary>
		/// 線形補間を終了する。即座に終了するので必ずすべての値を代入してから呼び出すこと
		/// </summary>
		public virtual void End()
		{
			Ratio = 1.0f;
			m_per_add = 0.0f;
			m_realtime_start = 0.0f;
		}

		/// <summary>
		/// 毎フレーム呼び出すこと
		/// </summary>
		public virtual void Update()
		{
			if( Ratio < 1.0f )
			{
				// Uses unscaled real time, so the interpolation keeps running whatever
				// Time.timeScale is.
				float elapsed = Time.realtimeSinceStartup - m_realtime_start;
				float amount = m_per_add * elapsed;
				Ratio = Mathf.Clamp( amount, 0.0f, 1.0f );
			}
		}
	}
	
	/// <summary>
	/// カラー移動クラス
	/// </summary>
	public class LinearColor : Linear
	{
		public Color Result { get; private set; }
		public Color from = Color.white;
		public Color to = Color.white;

		List<UIWidget> targets;
		Color change_amount;

		public LinearColor()
		{
			targets = new List<UIWidget>();
		}

		public void AddItem( UIWidget item )
		{
			targets.Add( item );
		}

		public override void Start( float seconds )
		{
			base.Start( seconds );
			Result = from;
			change_amount = to - from;
		}

		public override void Update()
		{
			base.Update();

			// With from white and to clear, Ratio 0.5 yields (1,1,1,0.5). After End, Ratio is 1
			// and this yields to.
			Result = from + (change_amount * Ratio);
			foreach( UIWidget w in targets )
			{
				w.color = Result;
			}
		}

		public void SetColor( Color color )
		{
			foreach( UIWidget w in targets )
			{
				w.color = color;
			}
		}
	}
}
