/// <summary>
/// Table record of a landmark at one level (key: landmark id and level).
/// </summary>
public class ClLandmarkLevelData : LevelRecord
{
	public string model_name;		// model under Assets/Download/Prefabs/Models/Sim/
	public string preview_texture;	// picture under Assets/Download/Textures/Sim/
}
