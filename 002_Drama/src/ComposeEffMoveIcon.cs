/*
 * Moves an icon and a sphere effect from a start to an end position along an animation curve, then
 * hides the icon. Set restarts the timer and the effect tweens, and Update advances the movement
 * each frame.
 */
using UnityEngine;

public class ComposeEffMoveIcon : MonoBehaviour
{
	[SerializeField]
	private AnimationCurve mover;

	[SerializeField]
	private GameObject eff_arrival;

	[SerializeField]
	private GameObject eff_move_sphere;

	public float duration = 0.7f;

	private IconBase icon;

	private float time;

	private Vector3 start;

	private Vector3 end;

	private float moving_duration;

	/// <summary>
	/// True once the timer reaches duration, which can outlast the curve's movement.
	/// </summary>
	public bool IsFinished
	{
		get
		{
			return this.duration <= this.time;
		}
	}

	public bool MoveFinished
	{
		get
		{
			return this.moving_duration < this.time;
		}
	}

	/// <summary>
	/// The move length is the time of the curve's last key, so the curve needs at least one key.
	/// </summary>
	private void Awake()
	{
		this.moving_duration = this.mover.keys[this.mover.keys.Length - 1].time;
		this.Initialize();
	}

	public void Initialize()
	{
		this.icon = null;
	}

	public void Set(IconBase icon, Vector3 start, Vector3 end)
	{
		this.time = 0f;
		this.icon = icon;
		this.start = start;
		this.end = end;
		this.eff_arrival.transform.position = this.end;
		this.eff_move_sphere.transform.position = start;
		this.ResetTween(this.eff_arrival.gameObject.GetComponents<UITweener>());
		this.ResetTween(this.eff_move_sphere.gameObject.GetComponents<UITweener>());
	}

	private void Update()
	{
		// Without an icon the timer jumps to duration, so IsFinished reports true at once.
		if (this.icon == null)
		{
			this.time = this.duration;
			return;
		}
		this.time += Time.deltaTime;
		float t = this.mover.Evaluate(this.time);
		// Slerp moves between the two positions by the curve's value at the current time.
		Vector3 position = Vector3.Slerp(this.start, this.end, t);
		this.eff_move_sphere.transform.position = position;
		this.icon.transform.position = position;
		if (this.MoveFinished)
		{
			this.icon.gameObject.SetActive(false);
		}
	}

	private void ResetTween(UITweener[] tweens)
	{
		foreach (UITweener uitweener in tweens)
		{
			uitweener.ResetToBeginning();
			uitweener.enabled = true;
		}
	}
}
