/*
 * Rewrites label text tagged as <tag=value>, where the tag is icon, param or color. Translate
 * turns param tags into player values, color tags into bracket color codes and icon tags into the
 * bare icon name, recording the names in a static list. When icons were found, Process pads each
 * name with spaces wide enough for an icon sprite and places instantiated icons over them. It also
 * returns a second text with the icon tags resolved. All state is static and initialized on first
 * use.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;

public class StringTagProcessor {
	/// <summary>
	/// Translate casts a name's index in trans_tags to this enum, so a tag name gets its own
	/// handling only at its enum position.
	/// </summary>
	private enum TagType {
		icon,
		param,
		color,
	}

	/// <summary>
	/// Tag and value must be word characters, as in &lt;param=gold&gt;; values with spaces or
	/// hyphens do not match.
	/// </summary>
	private const string PATTERN = @"<(?<tag>\w+)=(?<val>\w+)>";

	private static Dictionary<string, string> color_tags = new Dictionary<string, string> {
		{ "character", "[00B0F0]" },
		{ "emph",	   "[FF6600]" },
		{ "warning",   "[FF0000]" },
		{ "unread",    "[FFFF00]" },
	};

	private static bool initialized = false;
	private static string[] tags;
	private static Regex regex;
	private static int ignore_length;
	/// <summary>
	/// Translate clears and refills this list. Process reads it after the first Translate call, and
	/// ReplaceIcon uses it for placement.
	/// </summary>
	private static List<string> icon_names;
	private static GameObject icon_prefab;
	private static BetterList<Vector3> tempVerts = new BetterList<Vector3>();
	private static BetterList<int> tempIndices = new BetterList<int>();

	public static bool Initialized { get { return initialized; } }

	public static void Initialize() {
		if( initialized ) {
			return;
		}

		tags = System.Enum.GetNames( typeof( TagType ) );
		regex = new Regex( PATTERN );
		icon_names = new List<string>( 3 );

		const string ICON_PREFAB_PATH = "Assets/Resources/Prefabs/Interfaces/UIIcon.prefab";
		icon_prefab = ( GameObject )ResourceLoader.Load( ICON_PREFAB_PATH );

		ignore_length = 9;
		initialized = true;
	}

	public static string Process( string str, UICustomLabel obj, out string icontag_processed_str ) {
		if( !initialized ) {
			Initialize();
		}

		icontag_processed_str = str;
		string result = Translate( str );

		if( 0 < icon_names.Count ) {
			result = ReplaceIcon( result, obj );
			// This text translates only icon tags, leaving param and color tags as written. It
			// then swaps each icon name for the same padding used in the result.
			icontag_processed_str = Translate( str, TagType.icon.ToString() );

			foreach( IconPlace placer in obj.m_placer ) {
				icontag_processed_str = icontag_processed_str.Replace( placer.replacer, placer.replace_str );
			}
		}

		return result;
	}

	public static string Translate( string str ) {
		if( !initialized ) {
			Initialize();
		}

		return Translate( str, tags );
	}

	public static string Translate( string str, params string[] trans_tags ) {
		if( !initialized ) {
			Initialize();
		}

		// Short input still clears icon_names, so Process sees no icons left from an earlier call.
		if( str.Length <= ignore_length ) {
			//ちょっと少なすぎるならREGEX解析をスキップして速度アップ
			icon_names.Clear();
			return str;
		}

		icon_names.Clear();

		// Matches come from the original text, and each Replace hits every occurrence of the
		// matched tag text.
		for( Match match = regex.Match( str ); match.Success; match = match.NextMatch() ) {
			string tag = match.Groups["tag"].Value;
			string val = match.Groups["val"].Value;

			for( int i = 0; i < trans_tags.Length; i++ ) {
				if( trans_tags[i] == tag ) {
					TagType tag_type = ( TagType )i;

					switch( tag_type ) {
						case TagType.icon:
							str = str.Replace( match.Value, val );
							icon_names.Add( val );
							break;

						case TagType.param:
							str = ReplaceParam( str, match );
							break;

						case TagType.color:
							str = ReplaceColorTag( str, match );
							break;
					}
					// Stops at the first name equal to the tag; tags not listed stay in the text.
					break;
				}
			}
		}

		return str;
	}

	/// <summary>
	/// Unknown keys turn the tag into an empty string. Currency keys fall back to "0" until user
	/// data is ready, so &lt;param=gold&gt; becomes the gold amount.
	/// </summary>
	static string ReplaceParam( string str, Match match ) {
		string replace_str = string.Empty;
		string key = match.Groups["val"].Value;
		string param = string.Empty;

		switch( key ) {
			case "gold":
				param = "0";
				if( UserDataManager.IsReady ) {
					param = UserDataManager.Param.gold.ToString();
				}
				break;

			case "food":
				param = "0";
				if( UserDataManager.IsReady ) {
					param = UserDataManager.Param.food.ToString();
				}
				break;

			case "gem":
				param = "0";
				if( UserDataManager.IsReady ) {
					param = UserDataManager.Cp.cp_total.ToString();
				}
				break;

			case "gacha_tk":
				param = "0";
				if( UserDataManager.IsReady ) {
					SvItemData svItemData = UserDataManager.GetItemData( ServerItem.TYPE.TICKET, 0 );
					if( svItemData != null ) {
						param = svItemData.num.ToString();
					}
				}
				break;

			case "player_name":
				param = UserDataManager.Param.name;
				break;
		}

		replace_str = str.Replace( match.Value, param );
		return replace_str;
	}

	static string ReplaceColorTag( string str, Match match ) {
		string replace_str = str;
		string key = match.Groups["val"].Value;
		string tag_str = string.Empty;
		// Unknown color names leave the text untouched, including any </color>.
		if( color_tags.ContainsKey( key ) ) {
			tag_str = color_tags[key];
			replace_str = str.Replace( match.Value, tag_str );
			replace_str = replace_str.Replace( "</color>", "[-]" );
		}

		return replace_str;
	}

	static bool IsLeftAlignment( UILabel label ) {
		return ( label.alignment == NGUIText.Alignment.Automatic && label.pivot.ToString().Contains( "Left" ) ) ||
				label.alignment == NGUIText.Alignment.Left;
	}

	static bool IsCenterAlignment( UILabel label ) {
		return ( label.alignment == NGUIText.Alignment.Automatic && ( label.pivot == UIWidget.Pivot.Center || label.pivot == UIWidget.Pivot.Top || label.pivot == UIWidget.Pivot.Bottom ) ) ||
				label.alignment == NGUIText.Alignment.Center;
	}

	/// <summary>
	/// Measures a space glyph, using 10 when the width is not positive. Each icon name is then
	/// replaced by ceil(icon width / space width) spaces: a 30-wide icon with 8-wide spaces gets 4
	/// spaces and is centred 16 units in.
	/// </summary>
	static string ReplaceIcon( string str, UICustomLabel label ) {
		label.UpdateNGUIText();
		NGUIText.Prepare( " " );
		label.text = " ";

		char prepare_char = ' ';

		float space_width = NGUIText.GetGlyphWidth( prepare_char, 0 );

		if( space_width <= 0 ) {
			space_width = 10;
		}

		label.m_placer = new IconPlace[icon_names.Count];
		IconPlace[] placers = label.m_placer;

		// The existing icon array is kept unless it is null or too short.
		if( label.m_icons == null || label.m_icons.Length < icon_names.Count ) {
			label.m_icons = new GameObject[icon_names.Count];
		}

		for( int i = 0; i < placers.Length; i++ ) {
			placers[i] = new IconPlace();
			placers[i].replacer = icon_names[i];

			int start_idx = str.IndexOf( icon_names[i] );
			placers[i].start_idx = start_idx;

			GameObject git = ( GameObject )Object.Instantiate( icon_prefab );
			UIIcon uii = git.GetComponent<UIIcon>();
			placers[i].icon = uii;
			label.m_icons[i] = uii.gameObject;
			uii.SetIcon( icon_names[i] );

			int icon_width = uii.m_sprite.width;
			int repeat_count = Mathf.CeilToInt( icon_width / space_width );
			float center = space_width * repeat_count * 0.5f;
			placers[i].space_center = center;

			string mod_space = string.Empty;
			for( int j = 0; j < repeat_count; j++ ) {
				mod_space += prepare_char;
			}
			placers[i].replace_str = mod_space;

			str = str.Remove( start_idx, icon_names[i].Length );
			str = str.Insert( start_idx, mod_space );
		}

		label.text = str;

		tempVerts.Clear();
		tempIndices.Clear();

		NGUIText.PrintCharacterPositions( label.processedText, tempVerts, tempIndices );
		label.ApplyOffset( tempVerts, 0 );

		for( int i = 0; i < placers.Length; i++ ) {
			Vector3 pos = Vector3.zero;
			if( -1 < placers[i].start_idx && 0 < tempIndices.size ) {
				// The binary search needs ascending indices. Without an exact hit, the next
				// printed character is used, clamped to the last one.
				int index = System.Array.BinarySearch( tempIndices.ToArray(), placers[i].start_idx );
				if( index < 0 ) {
					index = Mathf.Min( ~index, tempIndices.size - 1 );
				}
				pos = tempVerts[index];
			}

			// Moves from the first space's vertex to the middle of the padding.
			pos.x += placers[i].space_center;

			placers[i].icon.transform.parent = label.transform;
			placers[i].icon.gameObject.layer = label.gameObject.layer;
			placers[i].icon.SetDepth( label.depth + 1 );
			placers[i].icon.transform.localPosition = pos;
			placers[i].icon.transform.localScale = Vector3.one;
		}

		placers = null;

		return str;
	}

	// この中で一つでもtagが記述されてあるか// その場合はProcessメソッドで処理を行うことになる
	public static bool ContainsTag( string text ) {
		if( !initialized ) {
			Initialize();
		}

		return regex.IsMatch( text );
	}

	public static string Escape( string text, string esc_str ) {
		if( !initialized ) {
			Initialize();
		}

		// With only named groups, tag and val are groups 1 and 2, so <param=gold> becomes
		// param=gold.
		return regex.Replace( text, "$1=$2" );
	}
}
