/*
 * Runs the step-up gacha banner. Init asks AssetBundleManager for the background, downloads the
 * top banner, and downloads up to five step-up images, each through a WWWTexture component it
 * adds. WaitForDL is driven through m_proc from Update and waits for all of these. Then playback
 * loops: the top clip, one info clip per downloaded image shown in stepup_banner_tex, the exit
 * clip, and back to the top.
 */
using System.Collections.Generic;
using UnityEngine;

public class GachaBanner_Stepup : GachaBanner {

	// ダウンロードしたキャッシュ名
	private string[] loaded_textures = null;

	// 背景
	public UITexture bg;

	// ステップアップガチャ前・後の画像
	public UITexture stepup_banner_tex = null;
	/// <summary>
	/// Holds only the images that passed SetWWWTexture's filter, in img_1 to img_5 order.
	/// image_index indexes this list.
	/// </summary>
	private List<WWWTexture> stepup_banners = new List<WWWTexture> ();
	private int image_index;

	//アニメーション調整用
	bool is_initialized = false;

	//=========================================================
	//
	// 処理用のモノ
	//
	private Procedure m_proc = new Procedure();
	//
	//=========================================================

	private const string BANNER_TOP_CLIP_NAME      = "StepUpGachaTop";
	private const string BANNER_HERO_ANIM_CLIP_NAME  = "StepUpGachaInfo";
	private const string BANNER_EXIT               = "StepUpGachaExit";

	public  UnityEngine.Animation anim;

	#region @@ Unity MonoBehavior methods

	void Awake()
	{
		// assetのサーバーURLを指定する
		this.banner_top.SetUrl(NetworkContext.bannerAssetURL);
	}

	void Update()
	{
		m_proc.Execute();
	}

	void OnDestroy()
	{
		// 【Memory】ガチャバナーのメモリ解放
		AssetBundleManager.UnloadFile(loaded_textures);
	}
	#endregion

	#region @@ GachaBanner
	public override void Init(SvGachaBanner banner_data, SvGachaLineup[] pickups = null)
	{
		// ダウンロードするファイル名を決めてリクエスト
		loaded_textures = new string[1];
		// This banner has a single slot, and it holds the background name.
		loaded_textures[0] = GetBgName(banner_data.img_bg);
		AssetBundleManager.LoadFile(loaded_textures);

		//ステップアップ時のバナー
		this.SetWWWTexture(banner_data.img_1);
		this.SetWWWTexture(banner_data.img_2);
		this.SetWWWTexture(banner_data.img_3);
		this.SetWWWTexture(banner_data.img_4);
		this.SetWWWTexture(banner_data.img_5);

		// TOPバナー
		banner_top.StartDownLoad(banner_data.img_top);

		m_proc.Func = this.WaitForDL;
		is_initialized = true;
	}

	/// <summary>
	/// WWWTextureの設定を行います
	/// </summary>
	/// <param name="image">Image.</param>
	private void SetWWWTexture(string image){
		// A null, empty or "NONE" name adds no component and no list entry, so the banner has
		// fewer steps.
		if (image == null || image == "" || image == "NONE") {
			return;
		}
		var banner = gameObject.AddComponent<WWWTexture> ();
		banner.SetUrl(NetworkContext.bannerAssetURL);
		// The image name is stored without an extension, so ".png" is added here.
		banner.StartDownLoad (image + ".png");
		stepup_banners.Add (banner);
	}

	/// <summary>
	/// While WaitForDL is pending, the restart is skipped. PlayFromBegining would replace WaitForDL
	/// in m_proc.Func, and playback would then begin before the downloads finish.
	/// </summary>
	void OnEnable()
	{
		//isInitializedでprefabを直接編集したときのエラー対策
		if ( is_initialized && m_proc.Func != this.WaitForDL ) PlayFromBegining();
	}

	private void WaitForDL()
	{
		if (!AssetBundleManager.IsDone)
			return;
		if (!banner_top.IsDone)
			return;
		// Any step-up image that has not finished keeps the banner waiting.
		foreach (var item in stepup_banners) {
			if (!item.IsDone)
				return;
		}

		// BG
		bg.mainTexture = ResourceLoader.Load(loaded_textures[0]) as Texture2D;

		// WaitForDL終了
		m_proc.Func = null;

		this.PlayFromBegining();
	}

	private void PlayFromBegining()
	{
		this.anim.Play(BANNER_TOP_CLIP_NAME);
		m_proc.Func = this.WaitForTopAnim;
		image_index = 0;
	}

	private void WaitForTopAnim()
	{
		if (this.anim.IsPlaying(BANNER_TOP_CLIP_NAME))
			return;

		m_proc.Func = null;
		PlayStepupImageAnim(0);
	}

	/// <summary>
	/// An index past the end does nothing. With no step-up images, playback stops after the top
	/// clip.
	/// </summary>
	private void PlayStepupImageAnim(int index)
	{
		if (index < stepup_banners.Count) {
			this.stepup_banner_tex.mainTexture = stepup_banners [index].Texture;
			this.anim.Play(BANNER_HERO_ANIM_CLIP_NAME);
			m_proc.Func = this.WaitForStepupImageAnim;
		}
	}

	private void WaitForStepupImageAnim()
	{
		if (this.anim.IsPlaying(BANNER_HERO_ANIM_CLIP_NAME))
			return;

		m_proc.Func = null;
		image_index++;
		// With 3 images, the index goes 1 and 2, each playing its image. When it reaches 3, the
		// exit clip plays.
		if (stepup_banners.Count <= image_index)	// ステップアップに表示する数を超えたら
		{
			m_proc.Func = this.WaitForExitAnim;
			anim.Play(BANNER_EXIT);
		} else
		{
			PlayStepupImageAnim(image_index);
		}
	}

	private void WaitForExitAnim()
	{
		if (this.anim.IsPlaying(BANNER_EXIT))
			return;

		m_proc.Func = null;
		PlayFromBegining();
	}
	#endregion
}
