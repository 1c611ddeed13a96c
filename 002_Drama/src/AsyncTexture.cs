/*
 * Shows an asset-bundle texture on a UI texture widget. SetTexture unloads the previous path and
 * starts a loader enumerator, and OnUpdate steps it once per update until it ends, then fades the
 * widget in over 0.2 seconds. OnDestroy unloads the last path.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AsyncTexture : UITexture
{
	IEnumerator<Texture2D> m_pict_loader = null;
	string                 m_crnt_pict_path = null;

	protected override void OnUpdate()
	{
		base.OnUpdate();
		if (mainTexture == null && m_pict_loader != null) {
			if (!m_pict_loader.MoveNext()) {
				mainTexture    = m_pict_loader.Current;
				m_pict_loader  = null;
				alpha          = 0.0f;
				TweenAlpha twn = TweenAlpha.Begin(gameObject, 0.2f, 1.0f);
				twn.SetStartToCurrentValue();
			}
		}
	}

	public void SetTexture(string path)
	{
		if (m_crnt_pict_path != null)
			AssetBundleData.Unload( m_crnt_pict_path, true );
		m_crnt_pict_path = path;
		mainTexture = null;
		m_pict_loader = AssetBundleManager.LoadAsset<Texture2D>(path, true);
		// A load that finishes on its first step is shown at full alpha without a fade.
		if (!m_pict_loader.MoveNext()) {
			mainTexture = m_pict_loader.Current;
			m_pict_loader = null;
			alpha = 1.0f;
		}
	}

	public void Dispose()
	{
		StartCoroutine( DisposeWorker() );
	}

	IEnumerator DisposeWorker()
	{
		if ( m_pict_loader != null )
			yield return null;
		
		Destroy( gameObject );
	}
	
	protected virtual void OnDestroy()
	{
		if (m_crnt_pict_path != null)
			AssetBundleData.Unload( m_crnt_pict_path, true );
	}
}
