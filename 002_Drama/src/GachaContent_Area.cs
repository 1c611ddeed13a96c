/// <summary>
/// Area gacha content whose pack and refresh hooks do nothing.
/// </summary>
public class GachaContent_Area : GachaContentBase {
	public override GachaTypeDef GachaContentType
	{
		get
		{
			return GachaTypeDef.Area;
		}
	}

	public override void UpdateContent()
	{
	}

	public override void ApplyGachaPack()
	{
	}
}
