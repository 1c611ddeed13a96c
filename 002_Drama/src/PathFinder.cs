/*
 * Builds a SimpleAI path grid that mirrors a ShipGrid for one player and ship: Setup copies the
 * grid's size, reinitialises the PathGrid with it, marks blocked cells solid and registers the
 * PathGrid back with the ShipGrid.
 */
using UnityEngine;

using SimpleAI;
using SimpleAI.Navigation;
/// <summary>
/// PathFinder(Seeker)クラス.
/// PathFinderはPathAgentに対してパスを計算する.
/// 一つのPathAgentに対して一つのPathFinder.
/// </summary>
public class PathFinder : MonoBehaviour {

	public int m_pl_idx;
	public int m_ship_idx;
		
	public PathManagerComponent 	m_path_manager;	//SimpleAIのPathManager
	public PathGridComponent		m_path_grid_comp;
	public ObstacleGridComponent	m_obstacle_grid_comp;
	
	ShipGrid						m_ship_grid;

	public void Setup( ShipGrid ship_grid )
	{
		//PathGridでは窪んだところは通れない問題を解決するためにICGridの全てのセルを使う.
		m_ship_grid = ship_grid;
		int numRows 			= 	m_ship_grid.RowCount;
		int numCols 			= 	m_ship_grid.ColumnCount;
		float cellSize 			= 	m_ship_grid.CellSize;
		
		m_path_grid_comp.m_numberOfRows		=	numRows;
		m_path_grid_comp.m_numberOfColumns	=	numCols;
		m_path_grid_comp.m_cellSize			=	cellSize;
		
		PathGrid path_grid		=	m_path_grid_comp.PathGrid;
		// Keeps the existing Origin, so only rows, columns and cell size come from the ShipGrid.
		path_grid.Awake( m_path_grid_comp.PathGrid.Origin, numRows, numCols, cellSize, false );

		SetSolidityToPathGrid( path_grid );

		//ShipGridにPathGridを登録
		m_ship_grid.SetPathGrid( path_grid );
	}
		
	//ICGridの状態を反映させる
	void SetSolidityToPathGrid( PathGrid path_grid )
	{
		for( int i=0; i < m_ship_grid.ShipCells.Length; i++ )
		{
			// Cell i of the ShipGrid maps to cell i of the PathGrid; a cell is solid exactly when
			// it cannot be passed through.
			if( m_ship_grid.CanPassThrough( i ) )
			{
				path_grid.SetSolidity( i , false );
			}
			else
			{
				path_grid.SetSolidity( i , true );
			}
		}
	}
}
