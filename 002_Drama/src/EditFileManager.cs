using System.IO;
using UnityEngine;

/// <summary>
/// Files of the formation editor, all inside the project folder (the folder holding Assets):
/// the temporary formation saves (FORMATION_TMP_DIR), the converter's table text files that a
/// reload copies into the tables folder (CopyTxtFile), and the folders the editor writes to
/// (ProjectPath). Made once by EditMain and kept across scene loads; when the tool stops it writes
/// the edited formations to their real files.
/// </summary>
public class EditFileManager : MonoBehaviour
{
	// Where the converter tool leaves the table text files it makes (one file per record type).
	private const string TXT_SRC_DIR = "tools/Convert/Tool/txt";
	// Where the table loader reads them (Assets/Download/Data/Tables/<TypeName>.txt).
	private const string TXT_DST_DIR = "Assets/Download/Data/Tables";

	/// <summary>
	/// Folder of the temporary formation saves, under the project's Temp folder.
	/// </summary>
	public static string FORMATION_TMP_DIR
	{
		get { return Path.Combine(ProjectFolder, "Temp/EditFormation"); }
	}

	/// <summary>
	/// The project folder: the parent of Application.dataPath.
	/// </summary>
	public static string ProjectFolder
	{
		get { return Path.GetDirectoryName(Path.GetFullPath(Application.dataPath)); }
	}

	/// <summary>
	/// The full path of a file given relative to the project folder, with its folder made.
	/// </summary>
	public static string ProjectPath(string relative_path)
	{
		string path = Path.Combine(ProjectFolder, relative_path);
		string dir = Path.GetDirectoryName(path);
		if (!string.IsNullOrEmpty(dir))
		{
			Directory.CreateDirectory(dir);
		}
		return path;
	}

	private void Awake()
	{
		DontDestroyOnLoad(gameObject);
		Directory.CreateDirectory(FORMATION_TMP_DIR);
	}

	/// <summary>
	/// Copies the converter's table text files over the ones the tables are loaded from, so that
	/// the next table load reads them. Nothing happens when the converter has made none.
	/// </summary>
	public void CopyTxtFile()
	{
		string src_dir = Path.Combine(ProjectFolder, TXT_SRC_DIR);
		if (!Directory.Exists(src_dir))
		{
			Debug.LogWarning("EditFileManager: no table text files to copy in " + src_dir);
			return;
		}
		string dst_dir = Path.Combine(ProjectFolder, TXT_DST_DIR);
		Directory.CreateDirectory(dst_dir);

		int count = 0;
		foreach (string src in Directory.GetFiles(src_dir, "*.txt"))
		{
			File.Copy(src, Path.Combine(dst_dir, Path.GetFileName(src)), true);
			count++;
		}
		Debug.Log(string.Format("EditFileManager: copied {0} table text files from {1}", count, src_dir));
	}

	/// <summary>
	/// The formations saved during the session reach their real files when the tool stops.
	/// </summary>
	private void OnApplicationQuit()
	{
		EditMain main = EditMain.Instance;
		if (main != null && main.FleetSetMng != null)
		{
			main.FleetSetMng.WriteFormationData();
		}
	}
}
