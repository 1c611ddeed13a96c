/// <summary>
/// Holds static battle and map handoff data; Clear, which also runs on singleton awake, nulls the
/// battle start data, renews the others and clears the last quest.
/// </summary>
public class GameWork : SingletonBase<GameWork>
{
	public static BtlStartData s_btl_start_data;
	public static BtlResultData s_btl_result_data;
	public static MapStartData s_map_start_data;

	protected override void OnSingletonAwake()
	{
		Clear();
	}

	public void Clear()
	{
		s_btl_start_data = null;
		s_map_start_data = new MapStartData();
		s_btl_result_data = new BtlResultData();

		QuestUtil.ClearLastQuest();
	}
}
