// Stand-in for the SimpleAI kit's ObstacleGridComponent. The game keeps one beside each path grid but
// calls nothing on it: it marks the blocked cells itself through PathGrid.SetSolidity.
using UnityEngine;

public class ObstacleGridComponent : MonoBehaviour
{
}
