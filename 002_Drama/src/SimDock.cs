using UnityEngine;

// シミュレーション用ドック
public class SimDock : MonoBehaviour
{
}
