using System.Collections;
using UnityEngine;

/// <summary>
/// Downloads one picture from a server folder (SetUrl) and keeps it as Texture; a UITexture on
/// the same object shows it once it arrives. IsDone turns true when the download has ended, also
/// when it failed (Texture then stays null), so nothing waits on a missing picture for ever.
/// </summary>
public class WWWTexture : MonoBehaviour
{
	private string m_base_url = string.Empty;
	private string m_file_name;
	private bool m_is_done = false;
	private Texture2D m_texture;

	public bool IsDone { get { return m_is_done; } }

	public Texture2D Texture { get { return m_texture; } }

	/// <summary>
	/// Folder URL the file names of StartDownLoad are added to.
	/// </summary>
	public void SetUrl(string url)
	{
		m_base_url = url ?? string.Empty;
	}

	public void StartDownLoad(string file_name)
	{
		m_file_name = file_name;
		m_is_done = false;
		m_texture = null;
		StopCoroutine("DownLoad");
		StartCoroutine("DownLoad", m_base_url + file_name);
	}

	private IEnumerator DownLoad(string url)
	{
		WWW www = new WWW(url);
		while (!www.isDone)
		{
			yield return null;
		}

		if (string.IsNullOrEmpty(www.error))
		{
			m_texture = www.texture;
			m_texture.name = m_file_name;
			UITexture ui_texture = GetComponent<UITexture>();
			if (ui_texture != null)
			{
				ui_texture.mainTexture = m_texture;
			}
		}
		else
		{
			Debug.LogWarning("WWWTexture: " + url + " : " + www.error);
		}
		www.Dispose();
		m_is_done = true;
	}
}
