/*
 * Base for pooled battle sprites with an optional display timer. Callers reset the sprite with
 * Init, set the time with SetTimer and then call Start, which activates it. Exec counts the timer
 * down by frame time and calls Stop when it runs out. A timer that is not positive at Start makes
 * the sprite stay until it is stopped explicitly. The GameObject's active flag serves as the
 * in-use marker that IsStop and the manager read.
 */
using UnityEngine;

public class BtlSpriteBase : MonoBehaviour
{
	protected SpriteDispStock m_sprite_stock;

	protected float m_disp_timer;

	protected bool m_ignore_timer;

	protected Vector3 m_pos_offset;

	public virtual void Init()
	{
		this.m_disp_timer = 0f;
		this.m_ignore_timer = false;
		this.m_pos_offset = Vector3.zero;
	}

	/// <summary>
	/// Reads the timer, so SetTimer must come before Start; a value of 0 or less here means it is
	/// shown indefinitely.
	/// </summary>
	public virtual void Start()
	{
		if (this.m_disp_timer <= 0f)
		{
			this.m_ignore_timer = true;
		}
		this.SetActive(true);
	}

	public virtual void Exec()
	{
		if (this.m_ignore_timer)
		{
			return;
		}
		// The sprite stops on the first Exec after the timer reaches 0 or below, so it can stay
		// visible one frame past the set time.
		if (this.m_disp_timer > 0f)
		{
			this.m_disp_timer -= BtlFunc.GetFrameTime(false);
		}
		else
		{
			this.Stop();
		}
	}

	/// <summary>
	/// Resets the display stock that claimed this sprite and drops the reference, so the owner's
	/// record is released together with the sprite.
	/// </summary>
	public virtual void Stop()
	{
		if (this.m_sprite_stock != null)
		{
			this.m_sprite_stock.Init();
			this.m_sprite_stock = null;
		}
		this.SetActive(false);
	}

	public virtual void Release()
	{
		UnityEngine.Object.Destroy(base.gameObject);
	}

	public bool IsStop()
	{
		return !base.gameObject.activeSelf;
	}

	public virtual void SetTimer(float timer)
	{
		this.m_disp_timer = timer;
	}

	public virtual void SetPos(Vector3 pos)
	{
		// The offset is added on every call, so SetPosOffset should be set before positioning.
		base.transform.position = pos + this.m_pos_offset;
	}

	public virtual void SetPosOffset(Vector3 offset)
	{
		this.m_pos_offset = offset;
	}

	public virtual void SetRotation(Quaternion rot)
	{
		base.transform.rotation = rot;
	}

	public float GetDispTime()
	{
		return this.m_disp_timer;
	}

	public void SetSpriteDispStock(SpriteDispStock stock)
	{
		this.m_sprite_stock = stock;
	}

	protected void SetActive(bool isActive)
	{
		base.gameObject.SetActive(isActive);
	}

	public void LateExec()
	{
	}

	public void CalcBillboard()
	{
		base.transform.rotation = BtlFunc.CalcBillboard();
	}
}
