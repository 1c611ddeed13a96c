/*
 * Passes animation event strings on to subscribers of onAnimationEvent, and plays a named sound
 * effect through SeManager unless enable_se is false.
 */
using UnityEngine;

public class AnimationEventReciever : MonoBehaviour {
	
	public event System.Action<string> onAnimationEvent;
	public bool enable_se = true;

	public void OnEvent(string param)
	{
		if (onAnimationEvent != null) {
			onAnimationEvent( param );
		}
	}

	public void OnSe(string se_name)
	{
		if (enable_se) {
			SeManager.PlaySE( se_name );
		}
	}
}
