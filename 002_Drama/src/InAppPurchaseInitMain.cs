using UnityEngine;

/// <summary>
/// Boot step (the in_app_purchase_init scene): sets the store up once the player is logged in.
/// </summary>
public class InAppPurchaseInitMain : MonoBehaviour
{
	void Start()
	{
		if (SingletonBase<InAppPurchaseControl>.Instance != null) SingletonBase<InAppPurchaseControl>.Instance.StartInitialize();
	}
}
