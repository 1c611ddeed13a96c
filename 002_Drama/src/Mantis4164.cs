/*
 * Gives the user two heroes, passes through the map scene into sim, taps both SimUnitIcon objects
 * on consecutive frames and expects a drama to start. It then skips the first DramaPlayer found
 * and passes only if no DramaPlayer remains 2 s later.
 */
using Cutt52;
using System.Collections;
using UnityEngine;

public class Mantis4164 : MonoBehaviour {

	// ゾンビ狩りのアイコン
	// どっちかをタップ
	private const int CHARA_1 = 10201010;
	// 男
	// もうひとつの方をタップ
	private const int CHARA_2 = 10201020;
	// 女

	// Use this for initialization
	private IEnumerator Start () {
		gameObject.AddComponent<TestNetWorkAccessor>();
		while( !TestNetWorkAccessor.ReadyToTest ) {
			yield return null;
		}
		TestUserDataAddtionUtil util = gameObject.AddComponent<TestUserDataAddtionUtil>();
		util.AddUserDataHero( new int[] {
			CHARA_1, CHARA_2,
		});
		// Polls isDone every frame so that both heroes exist before the scene changes.
		while( !util.isDone ) {
			yield return null;
		}
		SceneManager.ChangeScene( SceneUtil.GetSceneChangeParam( Scene.map ) );
		while( !SceneManager.IsDone ) {
			yield return null;
		}
		// There is no IsDone poll here; the fixed 3 s wait has to cover loading the sim scene.
		SceneManager.ChangeScene( SceneUtil.GetSceneChangeParam( Scene.sim ) );
		yield return new WaitForSeconds( 3.0f );

		SimUnitIcon[] icons = GameObject.FindObjectsOfType<SimUnitIcon>();
		// Exactly two icons are required, one for each added hero.
		if( icons.Length != 2 ) {
			IntegrationTest.Fail( this.gameObject, "吹き出しアイコンが想定している数分ない" );
			yield break;
		}

		// 2連続でタップ
		TapIcon( icons, 0 );
		yield return null;
		TapIcon( icons, 1 );

		// 絵本再生待ち
		yield return new WaitForSeconds( 5.0f );

		// 再生中か
		DramaPlayer[] dramas = GameObject.FindObjectsOfType<DramaPlayer>();
		if( dramas.Length == 0 ) {
			IntegrationTest.Fail( this.gameObject, "ドラマが再生されていませんでした" );
			yield break;
		}

		DramaPlayer drama_0 = dramas[0];
		UIEventListener skip_btn = (UIEventListener)TestUtil.GetValue<DramaPlayer>(drama_0, "m_skip_btn");
		// m_skip_btn is read by reflection, and a null result from TryClick at its position counts
		// as the skip not being pressed.
		if(TestUtil.TryClick( skip_btn.gameObject.transform.position ) == null ) {
			IntegrationTest.Fail( this.gameObject, "スキップ押せてない" );
			yield break;
		}
		yield return new WaitForSeconds( 2.0f );

		dramas = GameObject.FindObjectsOfType<DramaPlayer>();
		// Any DramaPlayer still present after the skip means the reported issue has reproduced.
		if( dramas.Length > 0 ) {
			IntegrationTest.Fail( this.gameObject, "Mantis再現" );
			yield break;
		}
		else
			IntegrationTest.Pass( this.gameObject );

		yield break;
	}

	private void TapIcon( SimUnitIcon[] icons, int index ) {
		// SendMessage calls OnClick on each component of the icon's GameObject that defines it.
		icons[index].SendMessage("OnClick");
	}
}
