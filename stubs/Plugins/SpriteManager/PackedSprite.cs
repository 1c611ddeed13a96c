// Stand-in for SpriteManager 2's PackedSprite: a sprite drawn from a packed atlas (a unit's shadow).
// Nothing is drawn here; the component marks the object that carries it.
using UnityEngine;

public class PackedSprite : MonoBehaviour
{
}
