using UnityEngine;



	/// <summary>
	/// 文字列(String型)にカラーコードを付加するクラス
	///　・GetTextColorCode（文字列）		: 文字列にカラーコードを付加してStringを返す
	///　・ApplyColor_String（参照型文字列）	: 文字列にカラーコードを付加して返す
	///　・ApplyColor_Label（UILabel）			: Labelの色を指定色に設定
	/// 
	/// 使用法
	///　ColorCode.GetTextColorCode(文字列, 色の種類)
	/// </summary>
	public static class ColorCode
	{
		
		//依存データ無し
		/// <summary>
		/// 指定の文字列に指定色のカラーコードを付加して返します
		/// </summary>
		/// <returns>The color code.</returns>
		/// <param name="source">Source.</param>
		/// <param name="code">Code.</param>
		public static string GetTextColorCode(string source,ColorType code)
		{
			//任意の文字列がnullもしくは空じゃなかったら
			if(!string.IsNullOrEmpty(source))
			{
				// The enum value is the color itself as 0xRRGGBB, written into NGUI's inline
				// [RRGGBB]...[-] tag.
				int color = (int)code;
				return "[" + NGUIMath.DecimalToHex(color) + "]" + source  + "[-]";
				//下記説明
				//[FF0000]テスト[-]
				//[XXXXXX or XXXXXXXX]文字列[-]
				//Xは16進数、XXXXXX＝カラーコード(RGB)、
				//XXXXXXXX＝カラーコード(RGB)＋透過率
			}
			else return source;
		}
		
		/// <summary>
		/// 参照型の文字列に、指定色のカラーコードを付加します
		/// </summary>
		/// <param name="source">Source.</param>
		/// <param name="code">Code.</param>
		public static void ApplyColor_String(ref string source ,ColorType code)
		{
			// A null or empty source is returned unchanged, so ref callers keep their null.
			source = GetTextColorCode(source,code);
		}

		/// <summary>
		/// NGUIのLabelに依存するメソッドなので利用しないほうがいい
		/// 与えられたLabelの色を指定色に設定する
		/// </summary>
		/// <param name="label">Label.対象のLabel</param>
		/// <param name="code">Code.カラーの種類</param>
		public static void ApplyColor_Label(UILabel label, ColorType code)
		{
			//jackblackが文字の影なし、それ以外は輪郭ありに設定
			if(code != ColorType.ValletorBlack)
				label.effectStyle = UILabel.Effect.Outline;
			else
				label.effectStyle = UILabel.Effect.None;
			
			//0xRRGGBBを変換してRGBのそれぞれの割合を求める
			uint col = (uint)code;
			// Example: 0xFF8000 gives r 255, g 128, b 0 after removing each higher byte in turn.
			uint r = col >> 16;
			col -= r << 16;
			uint g = col >> 8;
			col -= g << 8;
			// The alpha of the label is kept; only RGB is replaced.
			uint b = col;
			
			//それぞれの色の割合をRGBで使う値に直す
			label.color = new Color((float)r/255f ,(float)g/255f ,(float)b/255f , label.color.a);
		}

	}
