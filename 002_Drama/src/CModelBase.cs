using UnityEngine;

/// <summary>
/// A model instance of the battle: loads a model prefab under a parent and finds its battle nodes
/// (BtlFunc.s_btl_node_name: vector, chest, weapon_r, weapon_l).
/// </summary>
public class CModelBase
{
	public GameObject m_mdl;			// the instance
	public Transform[] m_node_trans;	// battle nodes by BTL_NODE, null when the model has none

	/// <summary>
	/// Loads the prefab at path and puts an instance under parent at its origin. A missing prefab
	/// gives an empty object, so m_mdl is never null after Load.
	/// </summary>
	public void Load(string path, Transform parent)
	{
		GameObject prefab = ResourceLoader.Load(path) as GameObject;
		if (prefab != null)
		{
			m_mdl = SceneManager.Instantiate(prefab) as GameObject;
		}
		if (m_mdl == null)
		{
			m_mdl = new GameObject(System.IO.Path.GetFileNameWithoutExtension(path));
		}
		if (parent != null)
		{
			m_mdl.transform.parent = parent;
		}
		m_mdl.transform.localPosition = Vector3.zero;
		m_mdl.transform.localRotation = Quaternion.identity;
		LoadNode();
	}

	private void LoadNode()
	{
		string[] names = BtlFunc.s_btl_node_name;
		m_node_trans = new Transform[names.Length];
		foreach (Transform node in m_mdl.GetComponentsInChildren<Transform>(true))
		{
			for (int i = 0; i < names.Length; ++i)
			{
				if (m_node_trans[i] == null && node.name == names[i])
				{
					m_node_trans[i] = node;
				}
			}
		}
	}

	public void SetActive(bool flag)
	{
		if (m_mdl != null && m_mdl.activeSelf != flag)
		{
			m_mdl.SetActive(flag);
		}
	}

	/// <summary>
	/// The node's transform, or the model root when the model has no such node.
	/// </summary>
	public Transform GetNodeTransform(BTL_NODE node)
	{
		int idx = (int)node;
		if (m_node_trans != null && idx >= 0 && idx < m_node_trans.Length && m_node_trans[idx] != null)
		{
			return m_node_trans[idx];
		}
		return m_mdl != null ? m_mdl.transform : null;
	}
}
