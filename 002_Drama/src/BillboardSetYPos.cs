/*
 * Passes the object's world height to its material's _OffsetY property every frame.
 */
using UnityEngine;

public class BillboardSetYPos : MonoBehaviour
{
	void Update ()
	{
		renderer.material.SetFloat( "_OffsetY", transform.position.y );
	}
}
