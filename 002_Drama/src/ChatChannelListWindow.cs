/*
 * Shows the assigned background object while this component is enabled and hides it again when the
 * component is disabled.
 */
using UnityEngine;

public class ChatChannelListWindow : MonoBehaviour {

	[SerializeField]
	private GameObject m_bg = null;

	private void OnEnable()
	{
		m_bg.SetActive( true );
	}
	private void OnDisable()
	{
		m_bg.SetActive( false );
	}
}
