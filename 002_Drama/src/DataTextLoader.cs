/*
 * Loads the localized text files named by a subclass and feeds them into DataTableManager's shared
 * text table. Awake registers the loader, LoadBinary buffers each file's text on the main thread,
 * and ThreadWorker parses every buffered file, storing it in Datas under its file name and passing
 * it to AddText. OnDestroy unregisters the loader, which drops its entries unless another loader
 * lists the same file.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// 文字テーブルローダ
/// </summary>
public abstract class DataTextLoader : DataLoaderBase
{
	/// <summary>
	/// ファイル名リスト
	/// </summary>
	public abstract string[] FileNames { get; }
	
	
	/// <summary>
	/// アセットから読み込んだデータ
	/// </summary>
	private Dictionary<string, string> m_asset_datas = new Dictionary<string, string>();


	
	/// <summary>
	/// データのパスを取得.
	/// （言語ディレクトリに対応.）
	/// </summary>
	private static string DataPath
	{
		get
		{
			return "Assets/Download/Data/Text/" + LocalizationManager.TextLanguagePath + "/";
		}
	}


	protected override void Awake()
	{
		base.Awake();

		DataTableManager.Add( this );
	}


	protected override void OnDestroy()
	{
		DataTableManager.Remove( this );

		base.OnDestroy();
	}


	/// <summary>
	/// メインスレッドで動作するコード.
	/// ファイルを1つ読み込むごとにインクリメント.
	/// </summary>
	protected override void LoadBinary()
	{
		foreach( string fname in FileNames )
		{
			//ここでロード
			TextAsset t = ResourceLoader.Load( DataPath + fname.ToString() ) as TextAsset;

			// A missing asset is skipped, so that file adds nothing to Datas or the text table.
			if( t == null )continue;

			// ここで処理. データを取得.
			m_asset_datas.Add( fname, t.text );
		}
	}


	/// <summary>
	/// 処理スレッドで動作するコード.
	/// </summary>
	protected override void ThreadWorker()
	{
		// コピーしたデータを変換.
		foreach( KeyValuePair<string, string> p in m_asset_datas )
		{
			ToDictionary( p.Key, p.Value );
		}

		// 必要なくなったので解放
		m_asset_datas.Clear();
		// The buffer is released after parsing, so LoadBinary must run before ThreadWorker, and
		// parsing happens once per instance.
		m_asset_datas = null;
	}


	/// <summary>
	/// CSVデータをarrayに.
	/// </summary>
	private void ToDictionary( string file_name, string asset_data )
	{
		Dictionary<IPrimaryKey, object> data = CreateTextDictionary( file_name, asset_data );

		if( 0 < data.Count )
		{
			Datas.Add( file_name, data );
			DataTableManager.AddText( data );
		}
	}


	/// <summary>
	/// 各ファイル→辞書に変更.
	/// </summary>
	public static Dictionary<IPrimaryKey, object> CreateTextDictionary( string file_name, string asset_data )
	{
		Dictionary<IPrimaryKey, object> data = new Dictionary<IPrimaryKey, object>();

		// ファイルを文字列として開いてStringReaderで読む.
		using( StringReader sr = new StringReader( asset_data ) )
		{
			IdKey comp = null;
			// 現在制御しているトークン
			int primary_key = -1;
			// 余分な改行を削除するための制御工夫
			string text = string.Empty;
			try
			{
				// ストリームの最後まで、テキストを読み込む
				while( -1 < sr.Peek() )
				{
					string line = sr.ReadLine();

					// 行が数字だったらプライマリ.
					int id;
					// Any line that parses as an int, surrounding whitespace included, starts a
					// new record; every other line is appended with a newline to the current text.
					// Example: lines "10", "Hi", "there", "11", "Bye" give 10 = "Hi\nthere" and 11
					// = "Bye".
					if( int.TryParse( line, out id ) )
					{
						// 前段のトークンが存在したら
						if( primary_key != -1 )
						{
							// 余かな改行を削除しつつ制御
							text = text.TrimEnd( '\n' );

							comp = new IdKey( primary_key );
							// A repeated id throws ArgumentException, which the catch below logs;
							// records parsed before it are still returned.
							data.Add( comp, text );

							//textは必ず初期化
							text = string.Empty;
						}

						// プライマリキーを持つトークンを制御
						primary_key = id;
					}
					else
					{
						// テキスト
						text = text + line + "\n";
					}
				}

				// 余分な改行を削除しつつ制御
				text = text.TrimEnd( '\n' );
				// The last record is stored here after the loop; with no numeric line at all, the
				// accumulated text lands under key -1.
				comp = new IdKey( primary_key );
				data.Add( comp, text );
			}
			catch( ArgumentException e )
			{
				//（同じ値が重複していた場合や、キー参照が無かった場合の例外）
				Debug.LogError( file_name + " : " + e );
			}
			catch( Exception e )
			{
				//予期しない例外
				Debug.LogError( file_name + " : " + e );
			}
		}

		return data;
	}

}
