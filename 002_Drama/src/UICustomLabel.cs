/*
 * A label that turns tagged text into displayed text through StringTagProcessor. SetTagText stores
 * the source, the processed text and an updatable form, and UpdateTagValue later re-translates
 * that form. UpdateTagValue therefore only does work after tagged text was set. Icon objects are
 * destroyed by Clear, or when text replaces earlier processed text.
 */
using System;
using UnityEngine;

public class UICustomLabel : UILabel
{
	protected override void Awake()
	{
		// Clear gives the text properties empty strings, so the Length check in SetTagText has a
		// string to read.
		if (this.translatedText == null)
		{
			this.Clear();
		}
		base.Awake();
	}

	private void OnDestory()
	{
		foreach (IconPlace place in this.m_placer)
		{
			place.icon = null;
		}
		this.m_placer = null;
	}

	protected override void OnStart()
	{
		base.OnStart();
		// In play mode, inspectorText is tag-processed once at start when it matches the label's
		// current text.
		if (Application.isPlaying && this.inspectorText == base.text && this.inspectorText != string.Empty)
		{
			this.SetTagText(this.inspectorText);
		}
	}

	public string SetTagText(string str)
	{
		if (0 < this.translatedText.Length)
		{
			this.ClearIcons();
		}
		// Only strings containing '<' are processed. Other strings are shown as given and empty
		// updatableTagText, so UpdateTagValue then does nothing.
		if (!string.IsNullOrEmpty(str) && str.Contains("<"))
		{
			string text;
			this.translatedText = StringTagProcessor.Process(str, this, out text);
			this.originalText = str;
			this.updatableTagText = text;
			if (base.text == this.translatedText)
			{
				return this.translatedText;
			}
			base.text = this.translatedText;
			return this.translatedText;
		}
		else
		{
			this.updatableTagText = string.Empty;
			base.text = str;
		}
		return str;
	}

	private void ClearIcons()
	{
		if (this.m_icons != null)
		{
			foreach (GameObject gameObject in this.m_icons)
			{
				// Outside play mode Unity requires DestroyImmediate.
				if (Application.isPlaying)
				{
					UnityEngine.Object.Destroy(gameObject);
				}
				else
				{
					UnityEngine.Object.DestroyImmediate(gameObject);
				}
			}
			this.m_icons = null;
		}
	}

	public void Clear()
	{
		this.ClearIcons();
		this.updatableTagText = string.Empty;
		this.translatedText = string.Empty;
		this.originalText = string.Empty;
		this.m_icons = null;
	}

	public void UpdateTagValue()
	{
		if (this.updatableTagText != string.Empty)
		{
			this.translatedText = StringTagProcessor.Translate(this.updatableTagText);
			base.text = this.translatedText;
		}
	}

	public string translatedText { get; private set; }

	public string originalText { get; private set; }

	public string updatableTagText { get; private set; }

	public override void OnFill(BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols)
	{
		base.OnFill(verts, uvs, cols);
	}

	public new Vector2 ApplyOffset(BetterList<Vector3> vertices, int start)
	{
		return base.ApplyOffset(vertices, start);
	}

	[HideInInspector]
	public GameObject[] m_icons;

	public string inspectorText;

	public IconPlace[] m_placer;
}
