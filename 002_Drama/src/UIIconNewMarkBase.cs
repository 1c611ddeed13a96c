/*
 * Base for badge icons: Start asks the subclass to refresh, and the subclass passes a count to
 * SetNum, which shows the mark only when the count is above zero.
 */
using UnityEngine;

public abstract class UIIconNewMarkBase : MonoBehaviour {
	
	[SerializeField] private GameObject m_new_mark;
	[SerializeField] private UILabel m_num_label;
	
	void Start()
	{
		this.UpdateNerMark();
	}

	/**
	 * NEWマーク表示
	 */ 
	protected abstract void UpdateNerMark();
	
	protected void SetNum( int num )
	{
		if( m_num_label != null )
		{
			m_num_label.text = num.ToString();
		}
		
		this.SetActive( num > 0 );
	}
	
	private void SetActive( bool is_active )
	{
		m_new_mark.SetActive( is_active );
	}
}
