/// <summary>
/// Stores, in static fields, how many times the player's support card was borrowed and the item
/// rewards earned, and shows a one-time confirm dialog summarising them when Check is called. The
/// dialog appears only when the count is above zero, the reward array is non-empty and the check
/// has not yet finished; each reward adds one line with a category icon tag and its amount.
/// Otherwise, or once OK is pressed, End marks the check done and resets the count and rewards.
/// </summary>
public class HelpedInfo
{
	private static int s_borrowed_num = -1;

	private static bool s_done = false;

	private static SvItemData[] s_item_reward_list;

	/// <summary>支援カードのアイテム報酬</summary>
	public static void SetItemRewardList(SvItemData[] item_reward_list)
	{
		s_item_reward_list = item_reward_list;
	}

	/// <summary>自分の支援カードが借りられた回数</summary>
	public static void SetBorrowedNum(int borrowed_num)
	{
		s_borrowed_num = borrowed_num;
	}

	public static bool IsDone()
	{
		return s_done;
	}
		
	public static void Check()
	{
		if(0 < s_borrowed_num && 0 < s_item_reward_list.Length && !s_done)
		{
			string contents = string.Empty;

			foreach(SvItemData sv in s_item_reward_list)
			{
				contents += IconTagDef.Get_24(sv.category) + sv.num + "\n";
			}

			var key = (s_borrowed_num <= 1 ) ? "HELPED_INFO_CONTEXT_2" : "HELPED_INFO_CONTEXT";

			var data = new UIDialogData(
				Localization.Get("HELPED_INFO_TITLE"),
				string.Format(Localization.Get(key), s_borrowed_num, contents),
				DialogBase.Type.Confirm,
				Localization.Get("DIALOG_BUTTON_OK"),
				null);

			DialogMessage.Open(data,
				null,
				ok => 
				{
					End();
				},
				false,
				UIAnchor.Side.Center,
				PANEL_TYPE.UI_DIALOG,
				true);
		}
		else
		{
			End();
		}
	}

	private static void End()
	{
		s_done = true;
		s_item_reward_list = null;
		s_borrowed_num = -1;
	}
}
