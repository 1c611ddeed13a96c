/*
 * Pools a fixed number of SimIcon objects. Load instantiates SimDef.SIM_ICON_COUNT_MAX icons under
 * this object, all inactive; SetIcon hands out the first inactive one, and ResetIcon deactivates
 * icons to return them. Active state is the only in-use marker, and Exec updates just the active
 * icons. Load must run before any other method, since they all walk m_sim_icon_.
 */
using UnityEngine;

public class SimIconManager : MonoBehaviour {
	GameObject	m_obj_icon_prefab;

	public	SimIcon[]		m_sim_icon_;

	// Use this for initialization
	void Awake () {
		//UIをレイヤーで分離している
		gameObject.layer = 18;
	}

	public void Load ()
	{
		LoadPrefab();
		InstantiateObj();
	}

	void LoadPrefab ()
	{
		m_obj_icon_prefab = ResourceLoader.Load("Assets/Resources/Prefabs/Interfaces/Sim/sim_icon.prefab") as GameObject;
	}

	void InstantiateObj () 
	{
		m_sim_icon_ = new SimIcon[SimDef.SIM_ICON_COUNT_MAX];
		for(int i=0; i < SimDef.SIM_ICON_COUNT_MAX; i++) 
		{	
			GameObject	icon_prefab = (GameObject)SceneManager.Instantiate( m_obj_icon_prefab );
			// The 0.2 factor multiplies the prefab's own scale; SimIcon.Start records the scale
			// only after activation, so its base scale already includes this factor.
			float scale = 0.2f;
			SimIcon icon = icon_prefab.GetComponent<SimIcon>();
			m_sim_icon_[i] = icon;
			InitObj(icon_prefab, scale);
		}
	}

	void InitObj(GameObject obj, float scale_rate = 1.0f) {
		obj.AddComponent<BillboardScript>();
		obj.transform.parent = transform;
		obj.transform.localScale *= scale_rate;
		obj.SetActive( false );
	}
	//=========================================================================
	// パブリックメソッド
	//=========================================================================
	public SimIcon SetIcon( SIM_ICON_TYPE type, GameObject target ){
		SimIcon sim_icon = GetEmptyIcon();
		// Returns null when every pooled icon is active.
		if(sim_icon != null){
			sim_icon.gameObject.SetActive(true);
			sim_icon.SetSprite(type);
			sim_icon.SetTarget(target);
			return sim_icon;
		}

		return null;
	}

	public SimIcon SetIcon( SIM_RESOURCE_ICON_TYPE type, GameObject target ){
		SimIcon sim_icon = GetEmptyIcon();
		if(sim_icon != null){
			sim_icon.gameObject.SetActive(true);
			sim_icon.SetSprite(type);
			sim_icon.SetTarget(target);
			return sim_icon;
		}
		
		return null;
	}

	/// <summary>
	/// Returns the first match even if it is inactive, because ResetIcon leaves type and target
	/// set.
	/// </summary>
	public SimIcon GetIcon( SIM_ICON_TYPE type ){
		//簡易実装
		foreach( var i in m_sim_icon_){
			if(i.m_icon_type == type){
				return i;
			}
		}
		return null;
	}

	public SimIcon GetIcon( GameObject target ){
		//簡易実装
		foreach( var i in m_sim_icon_){
			if(i.m_target_obj == target){
				return i;
			}
		}
		return null;
	}

	/// <summary>
	/// Deactivates every icon with this target, not only the first.
	/// </summary>
	public void ResetIcon(GameObject target){
		//簡易実装
		foreach( var i in m_sim_icon_){
			if(i.m_target_obj == target){
				i.gameObject.SetActive(false);
			}
		}
	}

	SimIcon GetEmptyIcon(){
		//簡易実装
		foreach( var i in m_sim_icon_){
			if(i.gameObject.activeInHierarchy == false){
				return i;
			}
		}
		return null;
	}

	public void Exec()
	{
		foreach(var item in m_sim_icon_)
		{
			if(item.gameObject.activeInHierarchy == true)
			{
				item.Exec();
			}
		}
	}
}
