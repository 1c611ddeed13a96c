/*
 * Exposes Load, Init and Exec entry points whose bodies are all empty.
 */
using UnityEngine;

public class SimPubUI : MonoBehaviour
{

	public void Load()
	{
	}

	public void Init()
	{

	}

	public void Exec()
	{
	}


}
