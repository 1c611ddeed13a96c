/*
 * Creates one floating name label per landmark ID and keeps each one over its building.
 * OnSingletonAwake builds a child root and loads the label prefab. InstantiateName clones that
 * prefab under the root, fills its text from the landmark table and records the building it should
 * follow. Update then repositions every recorded label each frame, and SetActive shows or hides
 * one label by ID.
 */
using System.Collections.Generic;
using UnityEngine;

public class SimBuildingNameTagManager : SingletonBase<SimBuildingNameTagManager>
{
    //初期化用
    private Transform root;

	//オブジェクトプール
	private UnityEngine.Object tag_prefab;
	/// <summary>
	/// Keyed by landmark ID, so each landmark has at most one label, and nothing here removes
	/// entries.
	/// </summary>
	private Dictionary<int, NameTag> tags = new Dictionary<int, NameTag>();
	
	/// <summary>
	/// シングルトンAwake時に呼ばれます。
	/// </summary>
	protected override void OnSingletonAwake()
	{
		base.OnSingletonAwake();

		//--------------
        //初期化用Root作成
        //--------------
		GameObject obj_root = new GameObject ();
		obj_root.name = "name_tag_root";
		obj_root.layer = this.gameObject.layer;
		obj_root.transform.parent = transform;
		obj_root.transform.localPosition = Vector3.zero;
		obj_root.transform.localScale = Vector3.one;
		root = obj_root.transform;

		//--------------
		//プレハブをロードします。
		//--------------
		tag_prefab = ResourceLoader.Load("Assets/Resources/Prefabs/Interfaces/Sim/building_name_tag.prefab");
	}

	/// <summary>
	/// Needs the root created in OnSingletonAwake. A panel depth of -1 places these labels beneath
	/// NGUI panels with higher depth.
	/// </summary>
	void Start(){
		root.gameObject.AddComponent<UIPanel>().depth = -1;
	}

	/// <summary>
	/// シングルトンDestroy時に呼ばれます。
	/// </summary>
	protected override void OnSingletonDestroy()
	{ 
		base.OnSingletonDestroy();
	}

	/// <summary>
	/// Nameタグを付けます
	/// </summary>
	/// <param name="target"></param>
	/// <param name="landmark_id"></param>
	public void InstantiateName(GameObject target, int landmark_id){
		//作ってなければ新規作成
		if(tags.ContainsKey(landmark_id) == false){
			//--------------
			//プレハブをインスタンス化します。
			//--------------
			var obj = (GameObject)Instantiate(tag_prefab);

			obj.transform.parent = root;
			obj.transform.localScale = Vector3.one;
			UILabel label = obj.GetComponentInChildren<UILabel>();
			ClLandmarkData cl = DataTableManager.GetData<ClLandmarkData>(landmark_id);
			label.text = DataTableManager.GetText(cl.name);
			var nameTag = new NameTag();
			nameTag.target = target;
			nameTag.tag = obj;

			tags.Add(landmark_id, nameTag);

        //再生成されてる場合
        } else {
			// A repeat call for the same ID keeps the existing label and text and only points it
			// at the new target, so a rebuilt building does not get a second tag.
			tags[landmark_id].target = target;
        }
    }

    /// <summary>
    /// Nameタグの表示を切り替えます
    /// </summary>
    /// <param name="sw"></param>
    public void SetActive(int landmark_id, bool sw) {
        // IDs that have no label are ignored.
        if (tags.ContainsKey(landmark_id) == true) {
			tags[landmark_id].tag.SetActive(sw);
        }
    }

	/// <summary>
	/// 毎フレームの更新を行います。
	/// </summary>
	private void Update() {
		foreach (var nameTag in tags.Values) {
			nameTag.Update ();
		}
	}

	/// <summary>
	/// 名前タグ情報。
	/// </summary>
	private class NameTag {
		/// <summary>
		/// 名前タグ。
		/// </summary>
		public GameObject tag;

		/// <summary>
		/// 追従先
		/// </summary>
		public GameObject target;

        /// <summary>
        /// 更新
        /// </summary>
        public void Update() {
			if(target != null && tag != null && Camera.main != null) {
                Vector3 screen = Camera.main.WorldToScreenPoint(target.transform.position);
                // The main camera's screen point is turned back into a world point through the UI
                // camera at depth 1. Then z is flattened to 0 so the label lies in the UI plane.
                screen.z = 1;
                Vector3 world = UIManager.MainCamera.ScreenToWorldPoint(screen);
                world.z = 0;
                tag.transform.position = world;
			}
        }
	}
}
