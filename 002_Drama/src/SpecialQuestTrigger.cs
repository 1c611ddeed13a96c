/*
 * Finds the first distributed special quest whose trigger quest is cleared and whose target quest
 * is not yet released, and wraps it while its drama plays. The constructor starts loading the
 * drama right away, and IsDone then checks the shared drama manager.
 */
using UnityEngine;

public class SpecialQuestTrigger
{
	private SvQuestSpecial dat;
	
	public SpecialQuestTrigger( SvQuestSpecial dat )
	{
		this.dat = dat;
		DramaDataManager mgr = SingletonBase<DramaDataManager>.Instance;
		mgr.Load( dat.drama_name, auto_instantiate:true );
	}
	
	public SvQuestSpecial QuestData
	{
		get{ return dat; }
	}
	
	/// <summary>
	/// ドラマ再生終了していたら真を返します
	/// </summary>
	/// <returns>ドラマ再生終了していたら真</returns>
	public bool IsDone()
	{
		// This reports the global drama state, not anything specific to this trigger's drama.
		if( !DramaDataManager.IsFinished )
		{
			return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// 解放条件を満たしているリンク特別クエストデータを返します。
	/// 満たしているものが存在しない時はnullを返します。
	/// </summary>
	/// <returns></returns>
	public static SvQuestSpecial GetValidQuestData()
	{
		SvQuestSpecial[] specials = BaseDataManager.GetBaseData().questSpecialList;
		if( specials == null )
		{
			// 配信データがありません
			return null;
		}
		
		foreach( SvQuestSpecial special_quest in specials )
		{
			if( IsReadyToPlay( special_quest ) )
			{
				return special_quest;
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// 再生可能状態かどうかを判定する関数
	/// 条件となるクエストをクリア済みで、対象クエストのハブが解放済み、
	/// かつ対象クエストがまだ解放されていない時に真を返します
	/// </summary>
	/// <param name="special_quest"></param>
	/// <returns></returns>
	private static bool IsReadyToPlay( SvQuestSpecial special_quest )
	{
		int trigger_id = special_quest.trigger_quest_id;
		if( !UserDataManager.Quests.ContainsKey( trigger_id ) )
		{
			return false;
		}
		
		SvQuestAllData trigger_quest = UserDataManager.Quests[ trigger_id ];
		if( trigger_quest.is_cleared != 1 )
		{
			return false;
		}
		
		// Only the first quest of the special quest is used for the hub check and the release
		// check.
		int quest_id = special_quest.quest_ids[ 0 ];
		if( !QuestUtil.IsHubOpened( quest_id ) )
		{
			return false;
		}
		
		// A quest that already appears in the user data counts as released, so the trigger no
		// longer qualifies.
		if( UserDataManager.Quests.ContainsKey( quest_id ) )
		{
			return false;
		}
		
		return true;
	}
}
