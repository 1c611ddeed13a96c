/// <summary>
/// Battle values of a mother-ship cannon.
/// </summary>
[System.Serializable]
public class ShipCannonParam
{
	public int atk;
}
