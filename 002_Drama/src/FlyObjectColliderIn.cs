/*
 * Registers a collider hit on a flying object that enters this collider, only while its flag is
 * PLAY, no_kabe_coli is 0 and IsCollisionOK passes.
 */
using UnityEngine;

public class FlyObjectColliderIn : MonoBehaviour {

	// 初期化.
	void Start () {
	}

	// 更新.
	void Update () {
	}

	//衝突処理
	private void OnCollisionEnter(Collision collision){
		FlyObject _obj =collision.gameObject.GetComponent<FlyObject>();
		if(_obj != null &&
			_obj.m_flag == FLY_FLAG.PLAY && 
			_obj.m_fly_data.no_kabe_coli == 0 && 
			_obj.IsCollisionOK()
		  ){	
			_obj.SetHitCount(true,false);//コライダーVer
		}
	}
}
