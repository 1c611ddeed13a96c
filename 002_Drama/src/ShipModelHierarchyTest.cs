/*
 * Checks that the ship prefabs in one asset folder have the expected node hierarchy, and reports
 * the outcome as an integration test. Start clears the log. ShipHierarchyTest then lists the
 * folder's top-level files, filters them by path, loads each prefab and passes its root transform
 * to CheckHierarchy, which picks the first CheckData whose model substrings occur in the prefab
 * name. That CheckData walks a declared tree: the RootNode runs its Checkers on the prefab root,
 * and each ChildNode looks up its named direct child, runs its Checkers on it and recurses. A
 * failure turns the overall result false but never stops the walk, so one run logs every problem
 * in every prefab.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.IO;
using System;

public class ShipModelHierarchyTest : MonoBehaviour
{
	/// <summary>
	/// Listed with SearchOption.TopDirectoryOnly, so prefabs in subfolders are never checked; the
	/// relative path resolves against the process working directory.
	/// </summary>
	const string PREFAB_PATH = "Assets/Download/Prefabs/Models/Ship";

	/// <summary>
	/// Logs a warning when the node is not at its parent's origin but returns true in both cases,
	/// so an offset never fails the test; for example localPosition (0, 0.01, 0) warns yet passes.
	/// </summary>
	static Func<string, Transform, Node, bool> CheckLocalPosZero = (model_name, t, node) =>
	{
		bool result = t.localPosition == Vector3.zero;
		if (!result)
		{
			Logger.LogWarning(string.Format("{0}の{1}は親ノードから大きく位置がずれている可能性があります.(想定ではX:0 Y:0 Z:0のはず).", model_name, t.name));
		}
		return true;
	};

	/// <summary>
	/// Compares the world Y of every descendant, inactive ones included, whose name exactly equals
	/// a shipobj_list entry with the world Y of the direct child _grid_. Only a missing _grid_
	/// returns false; a gap above POS_THRESHOLD only warns. Example: deck Y 2.0 and _shipobj_01_ Y
	/// 0.5 give a gap of 1.5, which exceeds 1.0 and logs a warning.
	/// </summary>
	static Func<string, Transform, Node, bool> CheckShipObjPosY_Equaled_Deck = (model_name, t, node) =>
	{
		const float POS_THRESHOLD = 1.0F;
		var shipobj_list = new List<string>()
		{
			"_baseobjroot_01_",
			"_baseobjroot_02_",
			"_baseobjroot_03_",
			"_baseobjroot_04_",
			"_baseobjroot_05_",
			"_shipobj_01_",
			"_shipobj_02_",
			"_shipobj_03_",
		};

		// Keys are substrings of the model name; each value lists node names exempt from the
		// height comparison below.
		var exceptional_shipobj_map = new Dictionary<string, List<string>>();

		var exceptional_dic = (List<string>)null;
		// The first key found in model_name selects the exemption list; with no match
		// exceptional_dic stays null and every listed node is compared.
		foreach (string key in exceptional_shipobj_map.Keys)
		{
			if (model_name.IndexOf(key) > -1)
			{
				exceptional_dic = exceptional_shipobj_map[key];
				break;
			}
		}
		// FindChild searches only the direct children of t, so a _grid_ nested deeper counts as
		// missing and fails the check.
		Transform t_grid = t.FindChild("_grid_");
		if (t_grid == null)
		{
			Logger.LogError(string.Format("{0}の{1}がありません.", model_name, "_grid_"));
			return false;
		}

		Vector3 deck_position = t_grid.position;
		bool result = true;
		foreach (var shipobj in t.GetComponentsInChildren<Transform>(true))
		{
			if (shipobj_list.Contains(shipobj.name))
			{
				if (exceptional_dic != null && exceptional_dic.Contains(shipobj.name))
				{
					continue;
				}
				float height_diff = deck_position.y - shipobj.position.y;
				if (POS_THRESHOLD < Mathf.Abs(height_diff))
				{
					Logger.LogWarning(string.Format("{0}の{1}のpostion.Y が甲板の高さと大きく異なります.", model_name, shipobj.name));
				}
			}
		}

		return result;
	};

	/// <summary>
	/// Applies only to prefabs whose root name exactly equals a CHECK_RAM_MODELS entry, because
	/// List.Contains compares whole strings; all other models pass. For those models it passes as
	/// soon as any descendant, inactive included, has _embolum_ in its name.
	/// </summary>
	static Func<string, Transform, Node, bool> CheckRamNode = (model_name, t, node) =>
	{
		if (!CHECK_RAM_MODELS.Contains(t.name))
		{
			return true;
		}
		foreach (var shipobj in t.GetComponentsInChildren<Transform>(true))
		{
			if (shipobj.name.IndexOf("_embolum_") > -1)
			{
				return true;
			}
		}
		Logger.LogError(string.Format("{0}に衝角用ノード{1}がありません.", t.name, "_embolum_"));
		return false;
	};

	//船のフラッグをエフェクトで制御するため、
	//そのエフェクトが埋め込まれるノードが存在するかチェックする
	//ない場合は、フラッグ用のノードを作ってください.
	static Func<string, Transform, Node, bool> CheckFlagNode = (model_name, t, node) =>
	{
		// Names containing resource or sptreasure pass without any search for the flag node.
		if (t.name.IndexOf("resource") > -1)
		{
			return true;
		}
		if (t.name.IndexOf("sptreasure") > -1)
		{
			return true;
		}
		foreach (var shipobj in t.GetComponentsInChildren<Transform>(true))
		{
			if (shipobj.name.IndexOf("_common_flag_") > -1)
			{
				return true;
			}
		}
		Logger.LogError(string.Format("{0}にフラッグ用ノード{1}がありません.", t.name, "_common_flag_"));
		return false;
	};

	/// <summary>
	/// Used for every ship not matched by an earlier CheckData entry. Optional nodes such as
	/// _baseobjroot_02_ are skipped when absent, but if present their children and checkers still
	/// apply. The root's own checkers run on the prefab root before its children are walked.
	/// </summary>
	static readonly RootNode STANDARD_HIERARCHY = new RootNode(
		new Node[] {
		new ChildNode("_base_broken_01_", true, new Node[] {
			new ChildNode("_baseobjroot_01_", true, new Node[] {
				new ChildNode("_baseobj_01_", true, null,
					new AnimationChecker(),
					new AnyChecker(CheckLocalPosZero),
					new PartMatchNodeChecker("hide", new NameChecker("_baseobj_01_hide_01_")),
					new PartMatchNodeChecker("rot_y", new NameChecker("_baseobj_01_roty_01_"))
				)
				}),
			new ChildNode("_baseobjroot_02_", false, new Node[] {
				new ChildNode("_baseobj_02_", true, null,
					new AnimationChecker(),
					new AnyChecker(CheckLocalPosZero),
					new PartMatchNodeChecker("hide", new NameChecker("_baseobj_02_hide_01_")),
					new PartMatchNodeChecker("rot_y", new NameChecker("_baseobj_02_roty_01_"))
				)
				}),
			new ChildNode("_baseobjroot_03_", false, new Node[] {
				new ChildNode("_baseobj_03_", true, null,
					new AnimationChecker(),
					new AnyChecker(CheckLocalPosZero),
					new PartMatchNodeChecker("hide", new NameChecker("_baseobj_03_hide_01_")),
					new PartMatchNodeChecker("rot_y", new NameChecker("_baseobj_03_roty_01_"))
				)
				}),
			new ChildNode("_shipobj_01_", false),
			new ChildNode("_shipobj_02_", false),
			new ChildNode("_shipobj_03_", false),
			new ChildNode("_heropos_01_", true)
		//CHECK_RAM_MODELS と AnyChecker(CheckRamNode)がある場合は、
		//ここに"_embolum_"と入れる必要がない。
		}),
		new ChildNode("_grid_", true)
		}
		, new AnimationChecker()
		, new AnyChecker(CheckShipObjPosY_Equaled_Deck)
		, new AnyChecker(CheckRamNode)
	);

	/// <summary>
	/// Hero positions are not placed in the tree: each PartMatchNodeChecker scans the whole prefab,
	/// and any node whose name contains _heropos_01_ must be named exactly _heropos_01_, wherever
	/// it sits. A prefab with no such node passes that checker.
	/// </summary>
	static readonly RootNode MOTHER_HIERARCHY = new RootNode(
		new Node[] {
		new ChildNode("_base_broken_01_", true, new Node[] {
			new ChildNode("_basecannonroot_01_", true, new Node[] {
				new ChildNode("_basecannon_01_", true, new Node[] {
					new ChildNode("_basecannon_01_roty_01_", true)
				})
			}),
			new ChildNode("_basecannonroot_02_", false, new Node[] {
				new ChildNode("_basecannon_02_", true, new Node[] {
					new ChildNode("_basecannon_02_roty_01_", true)
				})
			}),

			new ChildNode("_baseobjroot_01_", true, new Node[] {
					new ChildNode("_baseobj_01_", true, null,
						new AnimationChecker(),
						new AnyChecker(CheckLocalPosZero),
						new PartMatchNodeChecker("hide", new NameChecker("_baseobj_01_hide_01_")),
						new PartMatchNodeChecker("rot_y", new NameChecker("_baseobj_01_roty_01_"))
					)
				}),
			new ChildNode("_baseobjroot_02_", false, new Node[] {
					new ChildNode("_baseobj_02_", true, null,
						new AnimationChecker(),
						new AnyChecker(CheckLocalPosZero),
						new PartMatchNodeChecker("hide", new NameChecker("_baseobj_02_hide_01_")),
						new PartMatchNodeChecker("rot_y", new NameChecker("_baseobj_02_roty_01_"))
					)
				}),
			new ChildNode("_baseobjroot_03_", false, new Node[] {
					new ChildNode("_baseobj_03_", true, null,
						new AnimationChecker(),
						new AnyChecker(CheckLocalPosZero),
						new PartMatchNodeChecker("hide", new NameChecker("_baseobj_03_hide_01_")),
						new PartMatchNodeChecker("rot_y", new NameChecker("_baseobj_03_roty_01_"))
					)
				}),
			new ChildNode("_shipobj_01_", false),
			new ChildNode("_shipobj_02_", false)
		}),
		new ChildNode("_base_broken_02_", true, new Node[] {
			new ChildNode("_basecannonroot_03_", false, new Node[] {
				new ChildNode("_basecannon_03_", true, new Node[] {
					new ChildNode("_basecannon_03_roty_01_", true)
				})
				}),
			new ChildNode("_basecannonroot_04_", false, new Node[] {
				new ChildNode("_basecannon_04_", true, new Node[] {
					new ChildNode("_basecannon_04_roty_01_", true)
				})
			}),
			new ChildNode("_shipobj_03_", false)
		}),
		new ChildNode("_grid_", true)
		}
		, new AnimationChecker()
		, new AnyChecker(CheckShipObjPosY_Equaled_Deck)
		, new PartMatchNodeChecker("_heropos_01_", new NameChecker("_heropos_01_"))
		, new PartMatchNodeChecker("_heropos_02_", new NameChecker("_heropos_02_"))
		, new PartMatchNodeChecker("_heropos_03_", new NameChecker("_heropos_03_"))
		, new PartMatchNodeChecker("_heropos_04_", new NameChecker("_heropos_04_"))
		, new PartMatchNodeChecker("_heropos_05_", new NameChecker("_heropos_05_"))
	);

	/// <summary>
	/// Every one of the nineteen _shipobj_ nodes must be a direct child of _base_broken_01_, except
	/// _shipobj_18_, which is optional.
	/// </summary>
	static readonly RootNode FORT_BASE_HIERARCHY = new RootNode(
		new Node[] {
		new ChildNode("_base_broken_01_", true, new Node[] {
			new ChildNode("_shipobj_01_", true),
			new ChildNode("_shipobj_02_", true),
			new ChildNode("_shipobj_03_", true),
			new ChildNode("_shipobj_04_", true),
			new ChildNode("_shipobj_05_", true),
			new ChildNode("_shipobj_06_", true),
			new ChildNode("_shipobj_07_", true),
			new ChildNode("_shipobj_08_", true),
			new ChildNode("_shipobj_09_", true),
			new ChildNode("_shipobj_10_", true),
			new ChildNode("_shipobj_11_", true),
			new ChildNode("_shipobj_12_", true),
			new ChildNode("_shipobj_13_", true),
			new ChildNode("_shipobj_14_", true),
			new ChildNode("_shipobj_15_", true),
			new ChildNode("_shipobj_16_", true),
			new ChildNode("_shipobj_17_", true),
			new ChildNode("_shipobj_18_", false),
			new ChildNode("_shipobj_19_", true)
		}),
		new ChildNode("_grid_", true)
		}
		, new AnimationChecker()
		, new AnyChecker(CheckShipObjPosY_Equaled_Deck)
	);

	static readonly RootNode FORT_SUB_HIERARCHY = new RootNode(
		new Node[] {
		new ChildNode("_base_broken_01_", true, new Node[] {
			new ChildNode("_shipobj_01_", true),
			new ChildNode("_shipobj_02_", true),
			new ChildNode("_shipobj_03_", true)
		}),
		new ChildNode("_grid_", true)
		}
		, new AnimationChecker()
		, new AnyChecker(CheckShipObjPosY_Equaled_Deck)
	);

	/// <summary>
	/// The _baseobjroot_01_ under j_kosi may sit at any depth. PartMatchNodeChecker finds each
	/// descendant whose name contains _baseobjroot_01_, and NodeHierarchyChecker then checks it as
	/// a ChildNode of its own parent. Nothing fails if no such descendant exists.
	/// </summary>
	static readonly RootNode DRAGON_HIERARCHY = new RootNode(
		new Node[] {
		new ChildNode("_base_broken_01_", true, new Node[] {
			new ChildNode("_heropos_01_", true)
		}),
		new ChildNode("j_kosi", true, null,
			new PartMatchNodeChecker("_baseobjroot_01_",
				new NodeHierarchyChecker(
					new ChildNode("_baseobjroot_01_", true, new Node[] {
						new ChildNode("_baseobj_01_", true, null,
							new AnimationChecker(),
							new AnyChecker(CheckLocalPosZero),
							new PartMatchNodeChecker("hide", new NameChecker("_baseobj_01_hide_01_")),
							new PartMatchNodeChecker("rot_y", new NameChecker("_baseobj_01_roty_01_"))
						)
					})
				)
			)
		),
		new ChildNode("_grid_", true)
		}
		, new AnimationChecker()
		, new AnyChecker(CheckShipObjPosY_Equaled_Deck)
	);

	/// <summary>
	/// CheckRamNode reads this list when it runs, not when the lambda is created, so the list may
	/// be declared below STANDARD_HIERARCHY.
	/// </summary>
	static readonly List<string> CHECK_RAM_MODELS = new List<string>()
	{
		//基準艦
		"_ship_trans_basic_04_",
		"_ship_trans_basic_05_",
		"_ship_trans_basic_06_",
		"_ship_trans_basic_07_",
		"_ship_trans_basic_08_",
		"_ship_trans_basic_09_",
		"_ship_trans_basic_10_",
		//強襲艦
		"_ship_trans_assault_01_",
		"_ship_trans_assault_02_",
		"_ship_trans_assault_03_",
		"_ship_trans_assault_04_",
		"_ship_trans_assault_05_",
		"_ship_trans_assault_06_",
		"_ship_trans_assault_07_",
		"_ship_trans_assault_08_",
		"_ship_trans_assault_09_",
	};

	/// <summary>
	/// Matched as substrings of the file path by IsValidModel(path, ignore_model), so any prefab
	/// whose path contains one of these is skipped before loading.
	/// </summary>
	static readonly string[] IGNORE_MODEL = new string[]{
		"_ship_frigate_dragon_", //そもそも一番最初から崩れているのでチェックしない
		"_ship_trans_launcher_"  //新規モデルが作成されなかったのでチェックしない
	};
	/// <summary>
	/// Order matters. CheckHierarchy uses the first entry whose substrings occur in the prefab
	/// name, and the STANDARD entry, whose null models match everything, must stay last. Example:
	/// _ship_enemy_ghost_03_ matches the first entry and is checked against MOTHER_HIERARCHY only.
	/// Static initializers run in textual order, so this array must stay below the hierarchies it
	/// references or it would capture null.
	/// </summary>
	static readonly CheckData[] CHECK_DATAS = new CheckData[]{
		new CheckData(MOTHER_HIERARCHY, "_ship_mother_basic_", "_ship_enemy_ghost_", "_ship_enemy_meiryu_", "_ship_enemy_royalnavy_", "_ship_enemy_ref_"),
		new CheckData(FORT_BASE_HIERARCHY, "_ship_fort_base_"),
		new CheckData(FORT_SUB_HIERARCHY, "_ship_fort_sub_"),
		new CheckData(DRAGON_HIERARCHY, "_ship_frigate_dragon_"),
		new CheckData(STANDARD_HIERARCHY, null),
	};

	/// <summary>
	/// LogError and LogWarning forward directly to the Unity console; Clear empties error_list.
	/// </summary>
	static class Logger
	{
		static List<string> error_list = new List<string>();
		static string file_path = "C:/ship_hierarchy_error.txt";

		static public void Clear()
		{
			error_list.Clear();
		}

		static public void LogError(string msg)
		{
			Debug.LogError(msg);
		}

		static public void LogWarning(string msg)
		{
			Debug.LogWarning(msg);
		}

		static public void OutErrorFile()
		{
		}
	}

	// 指定フォルダでの艦モデルのロードチェック
	void Start()
	{
		// Logger state is static and outlives a single run, so it is cleared before checking.
		Logger.Clear();
		if (ShipHierarchyTest(IGNORE_MODEL))
		{
			IntegrationTest.Pass(gameObject);
		}
		else
		{
			IntegrationTest.Fail(gameObject);
			Logger.OutErrorFile();
		}
	}

	/// <summary>
	/// Returns false when any prefab fails its hierarchy or throws. First it drops paths containing
	/// an ignored substring, then applies the extension and name rules of IsValidModel(string).
	/// </summary>
	public static bool ShipHierarchyTest(string[] ignore_model)
	{
		//エラー発覚時ログは出すが、チェックは継続する
		var result = true;

		var file_list = Directory.GetFiles(PREFAB_PATH, "*", SearchOption.TopDirectoryOnly);

		foreach (var file in file_list)
		{
			if (!IsValidModel(file, ignore_model))
			{
				continue;
			}

			if (IsValidModel(file))
			{
				// The loaded asset is cast with as, and its name, not the file path, decides which
				// CheckData applies.
				var prefab = ResourceLoader.Load(file) as GameObject;
				var prefab_name = prefab.name;
				var t_prefab = prefab.transform;

				//不正なヒエラルキーを検出していてもエラーを出すだけ
				try
				{
					//CheckHierarchyで不正なヒエラルキーを検出した場合は、エラーを出してresult = false
					if (!CheckHierarchy(prefab_name, t_prefab))
					{
						result = false;
					}
				}
				catch (Exception e)
				{
					// An exception from one prefab is logged together with its name, counted as a
					// failure, and the loop moves on to the next file.
					Debug.LogError(string.Format("{0}で例外が発生しました.", prefab_name));
					Debug.LogException(e);
					result = false;
					continue;
				}

			}
		}

		return result;
	}

	/// <summary>
	/// Accepts a path only if it ends in .prefab, contains _ship_, and contains neither _col_ nor
	/// _idflag_. These paths begin with PREFAB_PATH, so an _idflag_ match is never at index 0.
	/// </summary>
	static bool IsValidModel(string model)
	{
		//prefabか
		if (Path.GetExtension(model) != ".prefab")
		{
			return false;
		}
		//艦カットイン用モデルか
		if (0 <= model.IndexOf("_col_"))
		{
			return false;
		}
		//艦モデルか(一部艦には_idが無いので_shipにする)
		if (0 > model.IndexOf("_ship_"))
		{
			return false;
		}
		//艦戦闘時に使用するフラッグか(特にヒエラルキー問題はないはずなので除外)
		if (0 < model.IndexOf("_idflag_"))
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Returns false as soon as any ignore entry occurs in the path; an empty array accepts every
	/// path.
	/// </summary>
	static bool IsValidModel(string path, string[] ignore_model)
	{
		foreach (var im in ignore_model)
		{
			if (0 <= path.IndexOf(im))
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Returns true when no entry matches, though the final STANDARD entry matches any name.
	/// </summary>
	static bool CheckHierarchy(string model_name, Transform t)
	{
		foreach (var dat in CHECK_DATAS)
		{
			if (dat.IsMatch(model_name))
			{
				return dat.Check(model_name, t);
			}
		}

		return true;
	}

	/// <summary>
	/// One node of the expected hierarchy. name is looked up among a parent's direct children, and
	/// is_need decides whether its absence is an error. children and checkers may be null, meaning
	/// there is nothing to recurse into or to run.
	/// </summary>
	abstract class Node
	{
		public string name { get; private set; }
		public bool is_need { get; private set; }
		public Node[] children { get; private set; }
		public Checker[] checkers { get; private set; }

		public Node(string name, bool is_need)
			: this(name, is_need, null, null)
		{ }

		public Node(string name, bool is_need, Node[] children)
			: this(name, is_need, children, null) { }

		/// <summary>
		/// When a constructor chains with null as the params argument, checkers becomes a null
		/// array, not an empty one.
		/// </summary>
		public Node(string name, bool is_need, Node[] children, params Checker[] checkers)
		{
			this.name = name;
			this.is_need = is_need;
			this.children = children;
			this.checkers = checkers;
		}
		public abstract bool Check(string model_name, Transform parent);
	}

	class ChildNode : Node
	{
		public ChildNode(string name, bool is_need)
			: base(name, is_need, null, null)
		{ }

		public ChildNode(string name, bool is_need, Node[] children)
			: base(name, is_need, children, null) { }

		public ChildNode(string name, bool is_need, Node[] children, params Checker[] checkers)
			: base(name, is_need, children, checkers) { }

		public ChildNode(Node[] children)
			: base(null, true, children, null)
		{ }

		public ChildNode(Node[] children, params Checker[] checkers)
			: base(null, true, children, checkers) { }

		//チェッカを1つでも間違ったらfalse
		//成功時のみtrue
		public override bool Check(string model_name, Transform parent)
		{
			// Only direct children of parent are searched. A missing optional node returns true
			// without touching its subtree, while a missing required node logs an error and
			// returns false. Checkers run on the found transform before its children, and neither
			// loop stops on a failure.
			var t = parent.FindChild(name);
			bool result = true;
			if (t)
			{
				//checkerが無くても、チルドレンを全てチェックするため
				if (checkers != null)
				{
					foreach (var checker in checkers)
					{
						if (!checker.Check(model_name, t, this))
						{
							result = false;
						}
					}
				}

				if (children != null)
				{
					// Each element is cast to ChildNode, so a children array must hold only
					// ChildNode instances.
					foreach (ChildNode c in children)
					{
						//NOTE 一つでも間違っていたら、返り値をfalseにする。
						//だが、成功でも失敗でもすべての子でチェックする。
						if (!c.Check(model_name, t))
						{
							result = false;
						}
					}
				}
			}
			else if (is_need)
			{
				result = false;
				Logger.LogError(string.Format("{0}の{1}がありません.", model_name, name));
			}

			return result;
		}

	}

	class RootNode : Node
	{
		public RootNode(Node[] children)
			: base(null, true, children, null)
		{
		}

		public RootNode(Node[] children, params Checker[] checkers)
			: base(null, true, children, checkers) { }

		/// <summary>
		/// The root is the prefab transform itself, so unlike ChildNode it does no lookup and is
		/// never missing.
		/// </summary>
		public override bool Check(string model_name, Transform root)
		{
			bool result = true;

			if (checkers != null)
			{
				foreach (var checker in checkers)
				{
					if (!checker.Check(model_name, root, this))
					{
						result = false;
					}
				}
			}

			if (children != null)
			{
				foreach (ChildNode c in children)
				{
					if (!c.Check(model_name, root))
					{
						result = false;
					}
				}
			}
			return result;
		}
	}

	abstract class Checker
	{
		public abstract bool Check(string model_name, Transform t, Node node);
	}

	/// <summary>
	/// Reads the legacy Animation component through t.animation; a transform without one fails.
	/// </summary>
	class AnimationChecker : Checker
	{
		public override bool Check(string model_name, Transform t, Node node)
		{
			//animation コンポーネントがついてるか
			if (t.animation == null)
			{
				Logger.LogError(string.Format("{0}の{1}にアニメーションがついてません.", model_name, node.name));
				return false;
			}

			return true;
		}
	}

	/// <summary>
	/// Exact, case-sensitive comparison of the transform's name with the expected string.
	/// </summary>
	class NameChecker : Checker
	{
		string name;
		public NameChecker(string name)
		{
			this.name = name;
		}

		public override bool Check(string model_name, Transform t, Node node)
		{
			var result = (name == t.name);
			if (!result)
			{
				Logger.LogError(string.Format("{0}の{1}は命名に誤りがあります. 想定:{2}", model_name, t.name, name));
			}
			return result;
		}
	}

	/// <summary>
	/// word is a .NET regular expression that is not anchored, so a match anywhere in the name
	/// passes.
	/// </summary>
	class RegExpChecker : Checker
	{
		string word;

		public RegExpChecker(string word)
		{
			this.word = word;
		}

		public override bool Check(string model_name, Transform t, Node node)
		{
			var result = Regex.IsMatch(t.name, word);
			if (!result)
			{
				Logger.LogError(string.Format("{0}の{1}は命名に誤りがあります.{2}という文字列を含む必要があります", model_name, t.name, word));
			}
			return result;
		}
	}

	/// <summary>
	/// Scans t and all its descendants, inactive included, and applies the inner checker to each
	/// one whose name contains match_word, continuing after failures. It passes null as the node.
	/// Example: under _baseobj_01_ with "hide", a child named _baseobj_01_hide_02_ contains hide
	/// but fails NameChecker.
	/// </summary>
	class PartMatchNodeChecker : Checker
	{
		string match_word;				//部分一致するワード
		Checker checker;			//部分一致したノードに適用するチェッカ

		public PartMatchNodeChecker(string match_word, Checker checker)
		{
			this.match_word = match_word;
			this.checker = checker;
		}

		public override bool Check(string model_name, Transform t, Node node)
		{
			bool result = true;
			foreach (var child in t.GetComponentsInChildren<Transform>(true))
			{
				if ((0 <= child.name.IndexOf(match_word)) && (!checker.Check(model_name, child, null)))
				{
					result = false;
				}
			}
			return result;
		}
	}

	/// <summary>
	/// Rechecks t as a ChildNode: ChildNode.Check looks up check_node's name among t.parent's
	/// children, so that name must equal t's own name for the lookup to succeed.
	/// </summary>
	class NodeHierarchyChecker : Checker
	{
		ChildNode check_node;
		public NodeHierarchyChecker(ChildNode check_node)
		{
			this.check_node = check_node;
		}

		public override bool Check(string model_name, Transform t, Node node)
		{
			return check_node.Check(model_name, t.parent);
		}
	}

	/// <summary>
	/// Runs every function and fails if any of them returns false; it never stops early, so every
	/// warning is logged.
	/// </summary>
	class AnyChecker : Checker
	{
		Func<string, Transform, Node, bool>[] Funcs;
		public AnyChecker(params Func<string, Transform, Node, bool>[] Funcs)
		{
			this.Funcs = Funcs;
		}

		public override bool Check(string model_name, Transform t, Node node)
		{
			bool result = true;
			foreach (var checkFunc in Funcs)
			{
				if (!checkFunc(model_name, t, node))
				{
					result = false;
				}
			}
			return result;
		}
	}

	/// <summary>
	/// IsMatch tests substrings of the model name; a null models array matches every name, while an
	/// empty array matches none.
	/// </summary>
	class CheckData
	{
		RootNode target_hierarchy;
		string[] models;

		public CheckData(RootNode target_hierarchy, params string[] models)
		{
			this.target_hierarchy = target_hierarchy;
			this.models = models;
		}

		public bool Check(string model_name, Transform root)
		{
			return target_hierarchy.Check(model_name, root);
		}

		public bool IsMatch(string model_name)
		{
			//全モデルにマッチ
			if (models == null)
			{
				return true;
			}

			foreach (var model in models)
			{
				if (0 <= model_name.IndexOf(model))
				{
					return true;
				}
			}
			return false;
		}

	}
}
