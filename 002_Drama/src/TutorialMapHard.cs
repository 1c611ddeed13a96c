/*
 * Tutorial phase MAP_HARD plays the map_25 drama. When the drama has loaded and the current map
 * series is Newbie, it sets the map start data to open the quest list of that series' first area,
 * then moves the map camera to block 0. Commands only warn and finish at once.
 */
using Downloader;

public class TutorialMapHard : TutorialPhaseSequenceBase
{
	protected override string DramaFilePath
	{
		get { return "Tutorial/ingame/map_25"; }
	}
	public override int PhaseNumber
	{
		get { return (int)TutorialIngameCommonPhaseDef.MAP_HARD; }
	}
	public override TutorialType TutorialType
	{
		get { return TutorialType.Ingame; }
	}

	protected override void OnDramaLoadDone()
	{
		if (SingletonBase<MapMain>.Instance.m_map_func.GetMapSeries() == (int)GameGlobalConstant.MapSeries.Newbie)
		{
			GameWork.s_map_start_data.m_is_open_quest	= true;
			// Takes the first area id of the Newbie series; an empty id list throws here.
			GameWork.s_map_start_data.m_open_quest_area	= DataTableManager.GetData<MapSeries>((int)GameGlobalConstant.MapSeries.Newbie).GetIds()[0];
			// Hub and quest ids 0 go with the area chosen above.
			GameWork.s_map_start_data.m_open_quest_hub	= 0;
			GameWork.s_map_start_data.m_open_quest_id	= 0;

			SingletonBase<MapMain>.Instance.m_map_camera.SetMapBlock(0, 0.2f);
		}

		// Runs in both branches, after any setup above.
		base.OnDramaLoadDone();
	}

	protected override void OnTutorialCommand(string param)
	{
		TutorialCommandWarning(param);
	}

	protected override bool IsTutorialCommandDone()
	{
		return true;
	}

}
