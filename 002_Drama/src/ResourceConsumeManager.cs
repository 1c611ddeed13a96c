/*
 * Static entry point for spending resources. Consume and PlayInstruction build the ConsumeBase
 * subclass for a resource type and keep it in a shared list until it reports finished, then start
 * it. Subtract, HasEnough and IsUnderCapacity read and write the player values in UserDataManager
 * directly. GetExchangeResult prices a resource or time amount in gems, either by interpolating a
 * rate table or by plain division. Initialize must run before Consume or PlayInstruction, because
 * both use the list it creates.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class ResourceConsumeManager
{
    #region メンバ変数
    /// <summary>
    /// Hand-off slot read through Data; a read clears it.
    /// </summary>
    private static System.Object data;
    
    /// <summary>
    /// Holds running consumers so they stay referenced while their dialogs and requests are
    /// pending. Finished ones are pruned on the next start.
    /// </summary>
    private static List<ResourceConsumeBase> s_consumes;
	#endregion

	#region プロパティ
	/// <summary>
	/// Each value can be read once: the getter returns the stored object and resets the slot to
	/// null, so a second read gives null.
	/// </summary>
	public static System.Object Data { get { System.Object ret = data; data = null; return ret; } set { data = value; } }
	#endregion

	#region パブリック取得関数
	public static void Initialize()
	{
        // Repeat calls keep the existing list and any running consumers.
        if( s_consumes == null ) {
			s_consumes = new List<ResourceConsumeBase>();
        }
	}
	/// <summary>
	/// Maps each known type to its subclass; a type not listed yields null.
	/// </summary>
	private static ResourceConsumeBase Create(ConsumeType type)
	{
		switch(type) {
		case ConsumeType.Gold:		return new GoldConsume();
		case ConsumeType.Food:		return new FoodConsume();
		case ConsumeType.CP:		return new CpConsume();
		case ConsumeType.Time:		return new TimeConsume();
		case ConsumeType.Stamina:	return new StaminaConsume();
		case ConsumeType.PvPCost:	return new PvPCostConsume();
		case ConsumeType.GachaPoint:return new GachaPointConsume();
		case ConsumeType.DecoPoint:	return new DecoPointConsume();
		}
		return null;
	}
	public static void Consume(ConsumeType type, int value, Action<bool> sequence_finished, bool sync_connection, ServerWebRequestFunctions request, System.Action<bool, ServerWebResponse> responce = null, UIDialogData shortage_dialog = null)
	{
		// Entries that are null or finished are dropped before each new consumer is added, which
		// keeps the list from growing.
		s_consumes.RemoveAll(
			(ResourceConsumeBase i) => { return (i == null ? true : i.IsFinished); }
		);
		ResourceConsumeBase consume = Create(type);
		s_consumes.Add(consume);

		// The connection is set before Consume starts, so the consumer already has its request
		// when it begins.
		consume.SetConnection(request, responce, sync_connection);
		consume.SetDialogContexts(shortage_dialog);
		consume.Consume(value, sequence_finished);
	}
	public static void PlayInstruction(ConsumeType type, int value, Action<bool> sequence_finished, UIDialogData shortage_dialog = null)
	{
		s_consumes.RemoveAll(
			(ResourceConsumeBase i) => { return i.IsFinished; }
		);
		ResourceConsumeBase consume = Create(type);
		s_consumes.Add(consume);

		// This sets a shared static flag and does not set it back here, so it stays false after
		// this call returns.
		ResourceConsumeOption.s_auto_subtract = false;
		consume.SetDialogContexts(shortage_dialog);
		consume.Consume(value, sequence_finished);
	}
	/// <summary>
	/// Does nothing until user data is ready. Time has no case, so subtracting time is a no-op.
	/// </summary>
	public static void Subtract(ConsumeType resource, int value)
	{
		if( !UserDataManager.IsReady )
            return;

		switch (resource) {
        case ConsumeType.Gold:
			// Each branch clamps at zero, for example 50 gold minus 80 leaves 0, not -30.
			UserDataManager.Param.gold -= value;
            if( UserDataManager.Param.gold < 0 )
				UserDataManager.Param.gold = 0;
            break;
		case ConsumeType.Food:
			UserDataManager.Param.food -= value;
            if( UserDataManager.Param.food < 0 )
				UserDataManager.Param.food = 0;
            break;
        case ConsumeType.CP:
            UserDataManager.Cp.cp_total -= value;
            if( UserDataManager.Cp.cp_total < 0 )
                UserDataManager.Cp.cp_total = 0;
            break;
		case ConsumeType.Stamina:
			UserDataManager.Param.stamina -= value;
            if( UserDataManager.Param.stamina < 0 )
				UserDataManager.Param.stamina = 0;
            break;
		case ConsumeType.PvPCost:
			UserDataManager.Param.pvp_cost -= value;
			if( UserDataManager.Param.pvp_cost < 0 )
				UserDataManager.Param.pvp_cost = 0;
			break;
		case ConsumeType.GachaPoint:
			UserDataManager.Param.free_gacha_point -= value;
			if( UserDataManager.Param.free_gacha_point < 0 )
				UserDataManager.Param.free_gacha_point = 0;
			break;
		case ConsumeType.DecoPoint:
			UserDataManager.Param.deco_point -= value;
			if( UserDataManager.Param.deco_point < 0 )
				UserDataManager.Param.deco_point = 0;
			break;
		}
	}

    /// <summary>
    /// 指定された値以上のリソース量を保持しているか
    /// </summary>
    /// <param name="resource">リソースタイプ</param>
    /// <param name="value">要求リソース量</param>
    public static bool HasEnough(ConsumeType resource, int value) {
        // A value equal to the amount held counts as enough. Time always reports false, and so
        // does any unlisted type.
        switch (resource) {
		case ConsumeType.Gold:		return value <= UserDataManager.Param.gold;
		case ConsumeType.Food:		return value <= UserDataManager.Param.food;
		case ConsumeType.CP:		return value <= UserDataManager.Cp.cp_total;
		case ConsumeType.Stamina:	return value <= UserDataManager.Param.stamina;
		case ConsumeType.PvPCost:	return value <= UserDataManager.Param.pvp_cost;
		case ConsumeType.GachaPoint:return value <= UserDataManager.Param.free_gacha_point;
		case ConsumeType.DecoPoint:	return value <= UserDataManager.Param.deco_point;
		case ConsumeType.Time:		return false;
        }
        return false;
    }

	/// <summary>
	/// 指定された値が現在の最大容量内であるか
	/// </summary>
	/// <param name="resource">リソースタイプ</param>
	/// <param name="value">要求リソース量</param>
	public static bool IsUnderCapacity(ConsumeType resource, int value) {
		// Only gold and food have a cap to check; every other type falls through to true.
		switch (resource) {
		case ConsumeType.Gold:		return value <= UserDataManager.Param.gold_max;
		case ConsumeType.Food:		return value <= UserDataManager.Param.food_max;
		case ConsumeType.CP:		
		case ConsumeType.Stamina:	
		case ConsumeType.PvPCost:	
		case ConsumeType.GachaPoint:
		case ConsumeType.DecoPoint:
		default:					break;
		}
		return true;
	}

    /// <summary>
    /// 変換タイプによって異なる、購入する必要があるCP量を計算し返します
    /// </summary>
    /// <param name="type">変換タイプ</param>
    /// <param name="convertAmount">変換量</param>
    /// <returns>変換に必要なCP量</returns>
	public static int GetExchangeResult(ExchangeType type, double convertAmount)
	{
		int cpAmount = 0;
		
		// Gold and food use the interpolated table, time uses linear division, and any other type
		// returns 0.
		switch(type)
		{
		case ExchangeType.GOLD:
		case ExchangeType.FOOD:
			// 表から計算
			cpAmount = GetExchangeCpByRate(convertAmount);
			break;
			
		case ExchangeType.TIME:
			// 計算式から計算
			cpAmount = GetExchangeCpByLinear(type, convertAmount);
			break;
		}
		return cpAmount;
	}

	/// <summary>
	/// 時間はリニアに変化するため、リニアに計算する
	/// </summary>
	private static int GetExchangeCpByLinear(ExchangeType type, double convertAmount)
	{
		// The exchange row is looked up by the numeric value of the type.
		SvResourceExchangeData execnge = BaseDataManager.GetResourceExchangeData((int)type);
		
		int rate = execnge.rate;
        
        return CalcExchangeCpByLinear(convertAmount, rate);
    }

    /// <summary>
    /// リニアにCPを計算する
    /// </summary>
    private static int CalcExchangeCpByLinear(double convertAmount, int rate)
    {
        // Rounded up so a partial unit still costs a whole gem, for example 125 with rate 60 gives
        // 2.08, which becomes 3.
        double value = convertAmount / (double)rate;
        return (int)Math.Ceiling(value);
    }

    /// <summary>
    /// 資源とCpの変換表からCp量を取得
    /// </summary>
    private static int GetExchangeCpByRate(double convertAmount)
	{
		SvResourceCpRateData[] tableArray = BaseDataManager.GetResourceCpRateData();
		
        return CalcExchangeCpByRate(convertAmount, tableArray);
    }

    /// <summary>
    /// 資源とCpの変換表からCp量を取得
    /// </summary>
    private static int CalcExchangeCpByRate(double convertAmount, SvResourceCpRateData[] rcrbList)
	{
        // A zero or negative amount costs nothing, and no table lookup is made.
        if (convertAmount <= 0d) {
            return 0;
        }

		int resultCp = 0; 
		// The table needs at least one row, because row 0 is read unconditionally. Rows must be in
		// ascending order of resource for the downward scan to find the nearest row below.
		int			lastIndex		= rcrbList.Length - 1;
		// If no row is below the amount, the first (smallest) row's cp is returned unchanged.
		SvResourceCpRateData convertBefore	= rcrbList[0];

		// 小さい方から検証
		resultCp = convertBefore.cp;
		// The scan runs from the top, so the first row with resource strictly below the amount is
		// the largest such row. An amount equal to a row's resource is therefore priced from the
		// row beneath it.
		for (int i = lastIndex; i >= 0; i--) {
			// 各インデックスの内容を参照
			SvResourceCpRateData nextRate = rcrbList[i];

			// 変換量より小さいデータがあった場合、その前提で再計算
			if (nextRate.resource < convertAmount) {
				
				// Interpolates between this row and the next. For example, rows (100, 5) and
				// (1000, 50) give 20 resource per gem, so an amount of 550 costs 5 + 450/20 =
				// 27.5, rounded up to 28.
				if (i != lastIndex) {
					// 次の値を調べる
					SvResourceCpRateData convertNext = rcrbList[i+1];	
					
					// 変化量を取得
					double globalConvertDif = convertNext.resource - nextRate.resource;
					// Integer cp difference, but the division below is still done in double
					// because the resource difference is a double.
					int globalCpDif = convertNext.cp - nextRate.cp;
					// 1CPあたりの変換量を計算
					double globalConvertRatio = (globalConvertDif / globalCpDif);
					
					// 小さい方の変換量と比較
					double localConvertDif = convertAmount - nextRate.resource;
					// 必要変換量から必要CP量を計算する
					double globalCpResultDif = localConvertDif / globalConvertRatio;
					double calcCpConvertResult = globalCpResultDif + nextRate.cp;
					
					// 切り上げ
					resultCp = (int)Math.Ceiling(calcCpConvertResult);
				}
				// Stops at the first matching row, so only one pair of rows is interpolated.
				break;
			}
		}
		
		return resultCp;
    }
    #endregion
}
