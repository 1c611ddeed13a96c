/*
 * Parses a server response whose top level must be an object into nested Dictionary, List, string,
 * long, float, bool and null values. The work runs as enumerators that yield between steps, so a
 * caller can spread it over frames. All parsers share one cursor, iIndex, into stBuffer, and each
 * hands its result to a callback instead of returning it. jObject and parseAsync catch the errors
 * from structural checks and value parsing and store them in Exception. After enumerating
 * parseAsync to the end, a caller therefore checks Exception as well as ResultDictionary.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// サーバー通信：SimpleJSON解析クラス
/// </summary>
public class ServerSimpleJSONAsync {
	private string stBuffer;
	/// <summary>
	/// Each parser starts at iIndex and leaves it just past what it consumed.
	/// </summary>
	private int iIndex;
	/// <summary>
	/// Counts the newlines that skipSpace passes, starting from 1.
	/// </summary>
	private int iLine;
	/// <summary>
	/// When true, jNumber hands back the raw number text instead of a long or float.
	/// </summary>
	private bool boolAllString;
	private Dictionary<string, object> oResultDictionary;
	private Exception oException;
	
	/// <summary>
	/// 文字列を受け取りJSON解析クラスを初期化します。
	/// </summary>
	/// <param name='stJSONString'>
	/// 解析する文字列。
	/// </param>
	/// <param name='boolAllString'>
	/// 値をすべて文字列として取得する場合は true、そうでない場合は false。
	/// </param>
	public ServerSimpleJSONAsync( string stJSONString, bool boolAllString ) {
		stBuffer = stJSONString;
		iIndex = 0;
		iLine = 1;
		this.boolAllString = boolAllString;

		if (stBuffer.Length <= 0) {
			throw new JSONFormatException(1, 0, "*** NO RESPONSE ***");
		}
	}

	/// <summary>
	/// JSON解析結果を取得します。
	/// </summary>
	/// <value>
	/// JSON解析結果。
	/// </value>
	public Dictionary<string, object> ResultDictionary {
		get {
			return oResultDictionary;
		}
	}

	/// <summary>
	/// 例外を取得します。
	/// </summary>
	/// <value>
	/// 例外。
	/// </value>
	public Exception Exception {
		get {
			return oException;
		}
	}

	/// <summary>
	/// サーバーから受け取った電文を解析します。
	/// </summary>
	/// <returns>
	/// リザルトディクショナリ。
	/// </returns>
	public IEnumerator parseAsync() {
		oResultDictionary = null;

		try {
			// Turning both \r\n and a lone \r into \n makes skipSpace count each line break once.
			stBuffer = stBuffer.Replace("\r\n", "\n").Replace("\r", "\n");
		}
		catch (Exception oException) {
			this.oException = oException;
			yield break;
		}

		IEnumerator en;

		// The result is set only when the top-level object reaches its closing brace.
		en = jObject(
			delegate(object o) {
				oResultDictionary = o as Dictionary<string, object>;
			}
		);

		if( en != null ) {
			while( en.MoveNext() ) {
				yield return en;
			}
		}
	}

	/// <summary>
	/// 解析ポイントを一つ進めます。
	/// </summary>
	public void updateIndex() {
		iIndex += 1;
	}

	/// <summary>
	/// 解析ポイントを一つ戻します。
	/// </summary>
	public void backwardIndex() {
		iIndex -= 1;
	}

	/// <summary>
	/// 空白が連続する間、空白と認識してポイントをスキップします。
	/// </summary>
	public void skipSpace() {
		// Stops at the first non-whitespace character; running off the end of the buffer throws
		// IndexOutOfRangeException.
		while( stBuffer[iIndex] == ' ' || stBuffer[iIndex] == '\t' || stBuffer[iIndex] == '\r' || stBuffer[iIndex] == '\n' ) {
			if( stBuffer[iIndex] == '\n' ) {
				iLine += 1;
			}

			updateIndex();
		}
	}

	/// <summary>
	/// 現在指し示している文字が引数に渡された文字と一致するかどうか見る
	/// </summary>
	/// <returns>一致する場合はポイントを一つ進めます。</returns>
	/// <param name='chKeyword'>チェックしたい文字</param>
	public bool checkChar( char chKeyword ) {
		// The character is consumed only on a match, so a failed check leaves the cursor on the
		// offending character for the error message.
		if( stBuffer[iIndex] == chKeyword ) {
			updateIndex();
			return true;
		} else {
			return false;
		}
	}

	/// <summary>
	/// オブジェクトの解析
	/// </summary>
	/// <param name='callback'>解析したオブジェクトのディクショナリを渡すコールバック</param>
	public IEnumerator jObject(Action<object> callback) {
		Dictionary<string,object> oObject = new Dictionary<string,object>();

		try {
			if( !checkChar( '{' ) ) { // 見つからなかったら
				throw new JSONFormatException( 16, iIndex, iIndex.ToString() + ": オブジェクトは '{' ではじまるべきです、'{' がありません (" + stBuffer[iIndex] + ")" );
			}

			skipSpace();
		}
		catch (Exception oException) {
			this.oException = oException;
			yield break;
		}

		// The first yield comes after the opening brace and leading spaces, before any member is
		// read.
		yield return null;

		// Members are read until '}' is at the cursor. A comma after a value is consumed when
		// present but not required, so {"a":"x" "b":"y"} also parses.
		while( stBuffer[iIndex] != '}' ) {
			IEnumerator en;
			string stName;

			try {
				skipSpace();

				if( !checkChar( '"' ) ) { //ダブルクォーテーションが見つからなかったら
					throw new JSONFormatException( 17, iIndex, iIndex.ToString() + ": オブジェクトの最初の要素はダブルクォートで囲まれたオブジェクト名であるべきです、ダブルクォートがありません (" + stBuffer[iIndex] + ")" );
				}
			}
			catch (Exception oException) {
				this.oException = oException;
				yield break;
			}

			stName = null;

			// The key is read to completion at once, without yielding; its opening quote was
			// consumed just above.
			en = jString(
				delegate(object o) {
					stName = o as string;
				}
			);

			while( en.MoveNext() ) {
				;//Dummy
			}

			try {
				skipSpace();

				if( !checkChar( ':' ) ) { //コロンが見つからなかったら
					throw new JSONFormatException( 18, iIndex, iIndex.ToString() + ": オブジェクト名の次はコロンであるべきです、コロンがありません (" + stBuffer[iIndex] + ")" );
				}

				skipSpace();
			}
			catch (Exception oException) {
				this.oException = oException;
				yield break;
			}

			en = jValue(
				delegate(object o) {
					// A repeated key overwrites the earlier entry, so the last value for a name
					// wins.
					oObject[stName] = o;
				}
			);

			bool boolNext;
			// Value steps are driven inside try so that exceptions thrown by jValue and the
			// parsers below it end up in Exception.
			while( true ) {
				try {
					boolNext = en.MoveNext();
				}
				catch (Exception oException) {
					this.oException = oException;
					yield break;
				}

				if( !boolNext ) {
					break;
				}

				yield return en;
			}

			try {
				skipSpace();

				if( stBuffer[iIndex] == ',' ) {
					updateIndex();
				}
			}
			catch (Exception oException) {
				this.oException = oException;
				yield break;
			}
		}

		try {
			skipSpace();
			if( !checkChar( '}' ) ) { //見つからなかったら
				throw new JSONFormatException( 19, iIndex, iIndex.ToString() + ": オブジェクトの最後は '}' であるべきです、'}'がありません (" + stBuffer[iIndex] + ")" );
			}
		}
		catch (Exception oException) {
			this.oException = oException;
			yield break;
		}

		// The finished dictionary is handed over only after the closing brace has matched.
		callback.Invoke( oObject );

		yield return null;
	}

	/// <summary>
	/// 文字列の解析
	/// </summary>
	/// <param name='callback'>コールバック</param>
	public IEnumerator jString(Action<object> callback) {
		int iStart = iIndex;

		// Starts just after the opening quote. A backslash makes the scan skip the next character,
		// so an escaped quote does not end the string.
		while( stBuffer[iIndex] != '"' ) {
			if( stBuffer[iIndex] == '\\' ) {
				updateIndex();
			}

			updateIndex();
		}

		updateIndex();

		string stResuit = "";

		// Subtracting one drops the closing quote; raw text ab\"c becomes ab"c after
		// Regex.Unescape.
		stResuit = stBuffer.Substring( iStart, iIndex - iStart - 1 );

		string str = Regex.Unescape( stResuit );
		callback.Invoke( str );

		yield return null;
	}

	/// <summary>
	/// あらゆる値の解析
	/// </summary>
	/// <param name='callback'>値の戻り先</param>
	public IEnumerator jValue(Action<object> callback) {
		IEnumerator en = null;

		// Dispatches on the first character. For true, false and null the first letter is consumed
		// here and the helper checks the rest.
		switch( stBuffer[iIndex] ) {
		case '"':	// 文字列
			updateIndex();
			en = jString( callback );
			break;
		case '-':	// 数値
		case '0':
		case '1':
		case '2':
		case '3':
		case '4':
		case '5':
		case '6':
		case '7':
		case '8':
		case '9':
			en = jNumber( callback );
			break;
		case '{':	// オブジェクト
			en = jObject( callback );
			break;
		case '[':	// 配列
			en = jArray( callback );
			break;
		case 't':	// true
		case 'T':
			updateIndex();
			en = jTrue( callback );
			break;
		case 'f':	// false
		case 'F':
			updateIndex();
			en = jFalse( callback );
			break;
		case 'n':	// null/undefined
		case 'N':
			updateIndex();
			en = jNull( callback );
			break;
		default:
			throw new JSONFormatException( 32, iIndex, iIndex.ToString() + ": 値の最初の文字は、'\"', '-', '0～9', '{', '[', 't', 'f', 'n' であるべきです、構文解析を中止します (" + stBuffer[iIndex] + ")" );
		}

		if( en != null ) {
			while( en.MoveNext() ) {
				yield return en;
			}
		}
	}

	/// <summary>
	/// 数値の解析
	/// </summary>
	/// <param name='callback'>値の戻り先</param>
	public IEnumerator jNumber(Action<object> callback) {
		int iStart = iIndex;

		// The number runs up to the next '}', ']' or ',', so trailing spaces are included. Both
		// parse styles accept surrounding whitespace, so "12 " gives 12, while the raw-string mode
		// returns "12 " unchanged.
		while( stBuffer[iIndex] != '}' && stBuffer[iIndex] != ']' && stBuffer[iIndex] != ',' ) { // } or ] or , までを読み込む
			updateIndex();
		}

		string stNumber = stBuffer.Substring( iStart, iIndex - iStart );

		if( boolAllString == true ) {
			callback.Invoke( stNumber );
			yield break;
		}

		Int64 iNumber = 0;
		float fNumber = 0;
		// A dot selects float, parsed with the invariant culture; otherwise the text must fit a
		// 64-bit integer. So "1.5" gives 1.5f and "42" gives 42L.
		if( stNumber.IndexOf('.') >= 0 ) { // 浮動小数点として解析する場合
			if( !float.TryParse( stNumber, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out fNumber ) ) {
				throw new JSONFormatException( 33, iIndex, iIndex.ToString() + ": 値（浮動小数点）の取得に失敗しました、構文解析を中止します" );
			}

			callback.Invoke( fNumber );
		}
		else { // 整数として解析する場合
			if( !Int64.TryParse( stNumber, out iNumber ) ) {
				throw new JSONFormatException( 34, iIndex, iIndex.ToString() + ": 値（整数）の取得に失敗しました、構文解析を中止します" );
			}

			callback.Invoke( iNumber );
		}

		yield return null;
	}

	/// <summary>
	/// 配列の解析
	/// </summary>
	/// <param name='callback'>値の戻り先</param>
	public IEnumerator jArray(Action<object> callback) {
		List<object> lsObject = new List<object>();

		if( !checkChar( '[' ) ) { //見つからなかったら
			throw new JSONFormatException( 40, iIndex, iIndex.ToString() + ": 配列は '[' ではじまるべきです、'[' がありません (" + stBuffer[iIndex] + ")" );
		}

		skipSpace();

		yield return null;

		// Elements are read until ']' is at the cursor; as in objects, the comma separator is
		// optional.
		while( stBuffer[iIndex] != ']' ) {
			skipSpace();

			IEnumerator en = jValue( delegate(object o) { lsObject.Add( o ); } );
			while( en.MoveNext() ) {
				yield return en;
			}

			skipSpace();

			if( stBuffer[iIndex] == ',' ) {
				updateIndex();
			}
		}

		skipSpace();

		if( !checkChar( ']' ) ) { //見つからなかったら
			throw new JSONFormatException( 41, iIndex, iIndex.ToString() + ": 配列の最後は ']' であるべきです、']'がありません (" + stBuffer[iIndex] + ")" );
		}

		callback.Invoke( lsObject );

		yield return null;
	}

	/// <summary>
	/// trueの解析
	/// </summary>
	/// <param name='callback'>値の戻り先</param>
	public IEnumerator jTrue(Action<object> callback) {
		// The match ignores case: after the t or T already consumed, "rue", "RUE" and "Rue" all
		// match, and Substring throws when fewer than three characters remain.
		if( stBuffer.Substring( iIndex, 3 ).ToUpper() == "RUE" ) {
			iIndex += 3;
			callback.Invoke( true );
		}
		else {
			throw new JSONFormatException( 35, iIndex, iIndex.ToString() + ": true を検知できませんでした" );
		}

		yield return null;
	}

	/// <summary>
	/// falseの解析
	/// </summary>
	/// <param name='callback'>値の戻り先</param>
	public IEnumerator jFalse(Action<object> callback) {
		if( stBuffer.Substring( iIndex, 4 ).ToUpper() == "ALSE" ) {
			iIndex += 4;
			callback.Invoke( false );
		}
		else {
			throw new JSONFormatException( 36, iIndex, iIndex.ToString() + ": false を検知できませんでした" );
		}

		yield return null;
	}

	/// <summary>
	/// nullの解析
	/// </summary>
	/// <param name='callback'>値の戻り先</param>
	public IEnumerator jNull(Action<object> callback) {
		if( stBuffer.Substring( iIndex, 3 ).ToUpper() == "ULL" ) {
			iIndex += 3;
			// null is stored as a real entry, so the key exists with a null value.
			callback.Invoke( null );
		}
		else {
			throw new JSONFormatException( 37, iIndex, iIndex.ToString() + ": null を検知できませんでした" );
		}

		yield return null;
	}
}
