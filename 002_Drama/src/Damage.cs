/**
*	ダメージ定義
*/
public enum DAMAGE_TYPE {
	/// <summary>
	/// The numbers are implicit, with PHYSICAL = 0 and PERCENT = 4.
	/// </summary>
	PHYSICAL,//物理
	KAIHUKU, //回復
    GUIDE,   //やられた後ガイドされて相方が戦う場合の加算比率
    DIRECT,  //固定HP
    PERCENT, //HP割合
}

/// <summary>
/// MAX equals 7, the count of label kinds before it. Attack and defense labels alternate in pairs.
/// </summary>
public enum DAMAGE_LABEL_TYPE {
	NORMAL_ATTACK,//通常攻撃（攻撃側）
	NORMAL_DEFENSE ,//通常攻撃（被攻撃側）
	BIG_ATTACK,//奥義攻撃（攻撃側）
	BIG_DEFENSE,//奥義攻撃（被攻撃側）
	SMALL_ATTACK,//低スキル攻撃（攻撃側）
	SMALL_DEFENSE,//低スキル攻撃（被攻撃側）
	HEAL,//回復
	MAX,
}

/**
*	スキル時の範囲定義
*/
public enum DEF_RANGE_TYPE {
	/// <summary>
	/// MAX equals 3, the number of range kinds.
	/// </summary>
	MOVE_ALL_RANGE,//通常技範囲攻撃(味方IDを使用して敵目標に対して相手チームに攻撃)
	TGT_DEAD_RETURN,//ターゲット死亡時攻撃元復帰(ターゲット死亡時に攻撃元に復帰)
	MY_SHIP_ONLY,//自分船だけ(自分船だけ攻撃）
	MAX,
}

/// <summary>
/// This enum has no MAX member, unlike the others in this file.
/// </summary>
public enum DAMAGE_HIT {
	NORMAL,//通常ヒット
	FORCE_HIT,//強制命中
	FORCE_HIT_MUTEKI,//強制命中＆無敵無視
};
