/*
 * Rotates through tip titles and texts loaded from two text tables, advancing every five seconds
 * or on a tap. The position is saved in PlayerPrefs so the next session continues where the last
 * one stopped.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// TIPS
/// </summary>
public class Tips : MonoBehaviour
{
	private const int TIPS_TITLE_START_ID = 90000;
	private const int TIPS_TEXT_START_ID  = 95000;
	private const float TIPS_TIMEOUT =5.0f;
	
	public UILabel m_title;
	public UICustomLabel m_tips;
	public UIEventListener m_listener;
	private Dictionary<IPrimaryKey, object> m_title_dictionary;
	private Dictionary<IPrimaryKey, object> m_text_dictionary;
	private float m_timer;
	private int m_last_index;



	private void Start()
	{
		m_listener.onClick += OnClickTips;
		
		TextAsset title_txt = ResourceLoader.Load ("Assets/Resources/tips_title_data.txt") as TextAsset;
		TextAsset text_text = ResourceLoader.Load ("Assets/Resources/tips_text_data.txt") as TextAsset;
		m_title_dictionary = DataTextLoader.CreateTextDictionary("tips_title_data",title_txt.text);
		m_text_dictionary = DataTextLoader.CreateTextDictionary("tips_text_data",text_text.text);
		m_last_index = PlayerPrefs.GetInt("TIPS_INDEX",0);
		SetTips();
	}
	
	void Update()
	{
		m_timer += Time.deltaTime;
		
		if(m_timer > TIPS_TIMEOUT)
		{
			SetTips();
			m_timer=0;
		}
	}
	
	private void SetTips()
	{		

		// Title and text ids share one offset from their base ids; if the title for the current
		// index is missing, the cycle wraps to 0, e.g. index 7 with no 90007 shows 90000 and
		// 95000.
		IdKey title_id = new IdKey(TIPS_TITLE_START_ID + m_last_index);
		if(!m_title_dictionary.ContainsKey(title_id)){
			m_last_index=0;
		}


		title_id = new IdKey(TIPS_TITLE_START_ID + m_last_index);
		IdKey id = new IdKey(TIPS_TEXT_START_ID + m_last_index);
		
		m_title.text = (string)m_title_dictionary[title_id];
		m_tips.SetTagText((string)m_text_dictionary[id]);

		m_last_index++;
		
		PlayerPrefs.SetInt("TIPS_INDEX", m_last_index);
	}
	
	private void OnClickTips(GameObject go)
	{
		// Flags the tap so ButtonClickTextFinder skips tracking this click; resetting the timer
		// gives the new tip a full five seconds.
		ButtonClickTextFinder.skipClick = true;
		SetTips();
		m_timer=0;
	}
}
