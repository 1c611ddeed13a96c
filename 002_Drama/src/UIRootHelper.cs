/*
 * At Awake, sets the UIRoot's manualHeight from the inspector entry whose width-to-height ratio is
 * closest to the current screen's. Each entry pairs an aspect ratio with a height. The search
 * keeps the first entry with the smallest difference. A result of zero or less leaves the UIRoot
 * unchanged, and that includes the -1 returned when the array is missing or empty.
 */
using UnityEngine;

public class UIRootHelper : MonoBehaviour {

    [System.Serializable]
    private class AspectRatioData
    {
        [SerializeField]
        private int m_width;
        [SerializeField]
        private int m_height;

        [SerializeField]
        private int m_manual_height;

        public float AspectRatio{ get{ return CalcAspectRatio( m_width, m_height ); } }
        public int ManualHeight{ get{ return m_manual_height; } }
    }

    #region Inspector項目
    [SerializeField]
    AspectRatioData[] m_aspect_datas;
    #endregion


    void Awake()
    {
        this.SetManualHeight();
    }

    private void SetManualHeight()
    {
        int crnt_manual_height = this.CalcManualHeight();
        if( 0 < crnt_manual_height ){
            UIRoot root = this.GetComponent<UIRoot>();
            root.manualHeight = crnt_manual_height;
        }
    }

    private int CalcManualHeight()
    {
        if( m_aspect_datas != null ){
            float aspect_ratio = CalcAspectRatio( Screen.width, Screen.height );

            float crnt_diff = float.MaxValue;
            int manual_height = -1;
            foreach( var data in m_aspect_datas )
            {
                // Example: a 1920 by 1080 screen gives about 1.778, so an entry of 16 by 9 beats
                // one of 4 by 3, which gives about 1.333.
                float diff = Mathf.Abs( aspect_ratio - data.AspectRatio );
                if( diff < crnt_diff ){
                    crnt_diff = diff;
                    manual_height = data.ManualHeight;
                }
            }
            return manual_height;
        }
        return -1;
    }

    private static float CalcAspectRatio( int width, int height )
    {
        return (float)width / (float)height;
    }
}
