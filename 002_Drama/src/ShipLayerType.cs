/// <summary>
/// Unity layers the formation editor taps against. SHIP: the editor's tap objects (ships, their
/// facilities and soldiers, layer 18 as the island's tap icons). FORT: the sea surface ships are
/// placed and dragged on (layer 12, the battle's and island's sea layer).
/// </summary>
public enum ShipLayerType
{
	FORT = 12,
	SHIP = 18,
}
