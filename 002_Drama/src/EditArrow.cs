/*
 * Shows a single marker object, created once from a prefab under this transform. Load must run
 * before Show, Hide or Move, because they all use the instance it creates.
 */
using UnityEngine;

public class EditArrow : MonoBehaviour
{
	private GameObject m_arrow_prefab;
	private GameObject m_arrow_obj;

	public void Load()
	{
		m_arrow_prefab = ResourceLoader.Load( "Assets/Resources/Prefabs/Interfaces/Sim/eff_position_select_arrow" ) as GameObject;
		m_arrow_obj = SceneManager.Instantiate( m_arrow_prefab ) as GameObject;

		m_arrow_obj.transform.parent = transform;
		m_arrow_obj.transform.localScale *= (float)SimDef.SIM_ARROW_SIZE;

		SetActiveArrow( false );

		m_arrow_prefab = null;
	}

	public void Show( Vector3 pos )
	{
		// Activation has to come before Move, because Move ignores positions while the arrow is
		// inactive.
		SetActiveArrow( true );
		Move( pos );
	}

	public void Hide()
	{
		SetActiveArrow( false );
	}

	public void Move( Vector3 pos )
	{
		if ( m_arrow_obj.activeSelf )
		{
			m_arrow_obj.transform.position = pos;
		}
	}

	private void SetActiveArrow( bool isActive )
	{
		m_arrow_obj.SetActive( isActive );
	}
}
