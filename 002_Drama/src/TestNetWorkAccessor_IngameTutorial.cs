/*
 * Variant of TestNetWorkAccessor whose setTutorialState sets only the intro tutorial debug values
 * and leaves the ingame settings untouched.
 */
using UnityEngine;
using UnityTest;

// インゲームチュートリアルを走らせるためのスクリプト
// その他は　TestNetWorkAccessor　を参考に
public class TestNetWorkAccessor_IngameTutorial : TestNetWorkAccessor
{
	// チュートリアルを飛ばなくさせる
	// TestInitvator関数ぽいのを作ってテストケースに一つずつ設定かける
	public override void setTutorialState()
	{
		// イントロチュートリアルを飛ばす処理
		// 始まったと同時に効力発揮
		SingletonBase<DebugTutorial>.Instance.intro.do_debug = true;
		SingletonBase<DebugTutorial>.Instance.intro.selected_index = 15;
	}
}
