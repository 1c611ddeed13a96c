using UnityEngine;

// エディタ上でも実行する
[ExecuteInEditMode]
public class AspectRatio : MonoBehaviour {
	
	// 縦を固定かどうか
	[SerializeField]
	private bool isPortrait;
	
	// 横幅
	[SerializeField]
	private float width;

	// 高さ
	[SerializeField]
	private float height;
	
	// スクリーンサイズを使用するかどうか
	[SerializeField]
	private	bool isUseScreenSize = true; 
	
	void Awake()
	{
		this.SetAspectRatio();
	}

	/// <summary>
	/// アスペクト比設定
	/// </summary>
	private void SetAspectRatio()
	{
		if( isUseScreenSize )
		{
			// Using the screen size makes the base aspect match the screen, so the rect becomes
			// the full view.
			width = Screen.width;
			height = Screen.height;
		}

		// Portrait swaps the entered width and height (not the screen size) before the aspect is computed.
		float baseWidth = ( isPortrait && !isUseScreenSize ) ? this.height : this.width;
		float baseHeight = ( isPortrait && !isUseScreenSize ) ? this.width : this.height;
		
		this.camera.rect = CalcAspect( baseWidth, baseHeight );
	}
	
	/// <summary>
	/// アスペクト計算
	/// </summary>
	private Rect CalcAspect( float width, float height )
	{
		// 元となるアスペクト比
		float baseAspect = width / height;
		// 画面のアスペクト比
		float screenAspect = ( (float)Screen.width / (float)Screen.height );
		// 元となるアスペクト比と画面のアスペクト比から倍率を出す
		float magnification = screenAspect / baseAspect;

		//　新しいRectを作成
		var rect = new Rect( 0.0f, 0.0f, 1.0f, 1.0f );

		// 0～1の範囲内でカメラの表示範囲を計算する
		if( 1.0f > magnification )
		{
			rect.x      = 0.0f;
			rect.y      = ( 1.0f - magnification ) / 2.0f;
			rect.width  = 1.0f;
			rect.height = magnification;
		}
		else
		{
			// Wider screen: pillarbox left and right; e.g. magnification 1.5 gives width 0.667, x
			// 0.167.
			float temp = 1.0f / magnification;
			rect.x      = ( 1.0f - temp ) / 2.0f;
			rect.y      = 0.0f;
			rect.width  = temp;
			rect.height = 1.0f;
		}
		
		return rect;
	}
}
