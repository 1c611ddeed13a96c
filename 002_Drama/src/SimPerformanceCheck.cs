/*
 * Placement settings, and a helper that lays out copies of a prefab on a grid under this object.
 * Each copy is wrapped in an empty parent, placed from the count, the column count, the start
 * point and the spacing.
 */
using UnityEngine;

/// Simにオブジェクトをいくつ並べると重くなるかを
/// チェックするための配置情報
[System.Serializable]
public class SimPCheckInfo
{
    public GameObject prefab = null;    // プレハブ
    public int max = 0;                 // いくつ並べるか
    public int count = 0;               // 生成した数
    /// <summary>
    /// The column count must be above zero, as CreateObj divides by it.
    /// </summary>
    public int retu = 0;                // 何列か
    public float base_x = 0;            // 開始点
    public float base_z = 0;
    public float shift_x = 0;
    public float shift_z = 0;
}

public class SimPerformanceCheck : MonoBehaviour
{
    [SerializeField]
    private SimPCheckInfo[] m_check_info = null;
    public bool m_flag = false;

    public void Start()
    {
    }

    public void Update()
    {
    }

    GameObject CreateObj( SimPCheckInfo info )
    {
        // Once count reaches max, no object is made and null is returned.
        if ( info.count >= info.max )
        {
            return null;
        }

        GameObject new_obj = new GameObject();
        // プレハブ
        GameObject prefab = SceneManager.Instantiate( info.prefab ) as GameObject;

        //　リストカウント
        int ocount = info.count % info.retu;
        // なん段目か
        int mcount = info.count / info.retu;

        new_obj.transform.parent = transform;
        // The count picks the grid cell. With retu 4 and count 5, the column is 5 % 4 = 1 and the
        // row is 5 / 4 = 1, so the object sits at base_x + shift_x, base_z + shift_z; y is always
        // 0.
        float px = info.base_x + info.shift_x * ocount;
        float py = 0;
        float pz = info.base_z + info.shift_z * mcount;
        new_obj.transform.position = new Vector3( px, py, pz );

        prefab.transform.parent = new_obj.transform;
        prefab.transform.localPosition = Vector3.zero;

        return new_obj;
    }
}
