/*
 * Tracks the depth range of one managed object's UIPanels so that UIManager can stack later panels
 * on the same layer above it. Calculate moves every child panel, inactive ones included, from the
 * previous base to a new base and stores the span as Thickness. UIManager.Manage calls it with a
 * base depth and reads BasisDepth plus Thickness.
 */
using UnityEngine;

public class UIPanelBundle : MonoBehaviour
{
    private int m_basis_depth;
    private int m_pre_basis_depth;

    public int BasisDepth { get { return m_basis_depth; } }
    public int Thickness { get; private set; }

    void Awake()
    {
        m_basis_depth = 0;
        m_pre_basis_depth = 0;
        this.Thickness = 0;
    }

    public void Calculate( int basis_depth )
    {
        //基礎深度を更新
        m_pre_basis_depth = m_basis_depth;
        m_basis_depth = basis_depth;

        //深度数調整
        var panels = this.GetComponentsInChildren<UIPanel>( true );
        if( panels.Length == 0 )
        { return; }

        int min_depth = m_basis_depth;
        int max_depth = m_basis_depth;
        foreach( var panel in panels )
        {
            // Example: panels at 0 and 3 with previous base 0 and new base 705 become 705 and 708,
            // so Thickness is 4.
            panel.depth = panel.depth - m_pre_basis_depth + m_basis_depth;
            if( panel.depth < min_depth )
            { min_depth = panel.depth; }
            if( max_depth < panel.depth )
            { max_depth = panel.depth; }
        }

        this.Thickness = max_depth - min_depth + 1;
    }
}
