/*
 * Runs the rare gacha banner. Init asks AssetBundleManager for the pickup hero textures and an
 * optional background, starts the top banner download, and adds a GachaBannerModelView for the 3D
 * models. The wait methods placed in m_proc.Func are driven from Update through m_proc.Execute.
 * Each one returns early until its download or animation clip is done, then hands over to the
 * next. After loading, the banner loops: the top clip, then one appeal clip per pickup hero, then
 * the exit clip, then the top again. For each hero, HeroStatus fills the stat panel and the 3D
 * view starts that hero's motion.
 */
using System;
using UnityEngine;

/// <summary>
/// HeroParameter, HeroSkill and HeroStatus are serializable, so their labels and sprites are
/// assigned in the inspector as part of hero_status.
/// </summary>
public class GachaBanner_Rare : GachaBanner {
	[Serializable]
	public class HeroParameter {
		public UILabel hp;
		public UILabel atk;
		public UILabel cannon_skill;
		public UILabel cannon_interval;

		public void Set(int hero_id, int level)
		{
			// All four values are read at maximum rarity.
			int hp  = HeroUtil.GetMaxHpAtRareMax(hero_id);
			int atk = HeroUtil.GetMaxAtkAtRareMax(hero_id);
			int cs  = HeroUtil.GetMaxCannonSkillAtRareMax(hero_id);
			int ci  = HeroUtil.GetMaxCannonIntervalAtRareMax(hero_id);
			
			this.hp.text    = hp.ToString();
			this.atk.text   = atk.ToString();

			// A cannon value of zero or below shows the localized none text instead of a number.
			if (0 < cs) {
				this.cannon_skill.text = cs.ToString();
			} else {
				this.cannon_skill.text = Localization.Get("HERO_INFO_CANNON_NONE");
			}

			if (0 < ci) {
				this.cannon_interval.text = ci.ToString();
			} else {
				this.cannon_interval.text = Localization.Get("HERO_INFO_CANNON_NONE");
			}
		}
	}

	[Serializable]
	public class HeroSkill {
		public UILabel active_skill;
		public UILabel passive_skill_1;
		public UILabel passive_skill_2;
		public UILabel passive_skill_3;

		public void Set(int hero_id)
		{
			// These labels must be reset before the loop, because the loop uses their enabled flag
			// to mark which passive slot is already taken.
			active_skill.enabled    = false;
			passive_skill_1.enabled = false;
			passive_skill_2.enabled = false;
			passive_skill_3.enabled = false;

			var skill_list = HeroUtil.GetHeroSkillList(hero_id, true);
			// Passives fill the first free slot in list order. For example, passive A, active X,
			// passive B gives passive_skill_1 = A, active_skill = X and passive_skill_2 = B, and
			// passive_skill_3 stays hidden.
			foreach (var skill in skill_list) {
				UILabel label = null;
				// The active branch does not check whether active_skill is already in use, so a
				// later active skill replaces the name of an earlier one.
				if (CharaSkillController.IsActiveSkill(skill.skill_type)) {
					label = active_skill;
				} else if (passive_skill_1.enabled == false) {
					label = passive_skill_1;
				} else if (passive_skill_2.enabled == false) {
					label = passive_skill_2;
				} else if (passive_skill_3.enabled == false) {
					label = passive_skill_3;
				}
				// A passive skill that arrives when all three passive labels are full ends the
				// loop. No skill after it is shown, active ones included.
				if (label == null)
					break;

				// スキル情報を取得
				SvHeroSkillData skill_data;
				var base_data = BaseDataManager.GetBaseData();
				var dic = base_data.heroSkillList;
				// The display name is looked up in the base data's heroSkillList by the skill's
				// key id.
				skill_data = dic[skill.key.id];
				label.text   = skill_data.name;
				label.enabled = true;
			}
		}
	}

	[Serializable]
	public class HeroStatus {
		[SerializeField] public HeroParameter parameter;
		[SerializeField] public HeroSkill skill;
		[SerializeField] public UITexture hero_texture;

		[SerializeField] public UILabel  hero_name;
		[SerializeField] public UISprite rare;
		[SerializeField] public UISprite unit_type_icon;
		[SerializeField] public UISprite status1_bg;
		[SerializeField] public UISprite status3_bg;
		[SerializeField] public UISprite status3_title;
		[SerializeField] public UISprite status4_bg;
		[SerializeField] public UISprite status4_title;
		[SerializeField] public UISprite status4_title_2;

		/// <summary>
		/// The rarity sprite's width is rarity times this value, so rarity 5 gives a strip 160 px
		/// wide.
		/// </summary>
		private const int RARE_STAR_WIDTH = 32;

		/// <summary>
		/// Fills every part of the panel for one pickup lineup entry. It is called once per hero,
		/// just before that hero's appeal clip plays.
		/// </summary>
		public void SetHero(SvGachaLineup hero)
		{
			int hero_id = hero.hero_data.hero_id;

			parameter.Set(hero_id, hero.hero_data.level);
			skill.Set(hero_id);
			// ユニット名
			string bitarg = HeroUtil.GetNickname(hero_id);
			// The label shows the nickname on the first line and the name on the second.
			bitarg = bitarg + "\n" + HeroUtil.GetName(hero_id);
			hero_name.text = bitarg;
			// ユニット種類
			unit_type_icon.spriteName = HeroUtil.GetHeroTypeIconName(hero_id, HeroUtil.IsAwoken( hero.hero_data.hero_id ));
			// レア度
			rare.width = hero.hero_data.rarity * RARE_STAR_WIDTH;	// Unityエディタに合わせて、１レアにつき３２pxの大きさにする
			// テクスチャ
			hero_texture.mainTexture = ResourceLoader.Load( HeroUtil.GetTexturePath(hero_id, CharacterData.CHARA_TEX_SIZE.L_SIZE) ) as Texture2D;

			// アイコンの色を設定
			SvHeroData clHero = BaseDataManager.GetBaseData().heroList[ hero_id ];
			// Only BLUE, GREEN, RED and WHITE set the frame sprites. For any other color value the
			// switch has no case, so the frames from the previously shown hero stay in place.
			SetColor( clHero.color );
		}

		// アイコンを色別設定
		private void SetColor(int color)
		{
			/* スピネル、ルビー、ブフォトキシン、ムーンストーン */
			switch((ColorTypeDef)color)
			{
				case ColorTypeDef.BLUE:
					//Color		=	ルビー
					status1_bg.spriteName = "common_frame_52";
					status3_bg.spriteName = "common_frame_52";
					status4_bg.spriteName = "common_frame_52";
					status3_title.spriteName = "common_frame_50";
					status4_title.spriteName = "common_frame_50";
					status4_title_2.spriteName = "common_frame_50";
				break;
				case ColorTypeDef.GREEN:
					//Color		=	スピネル
					status1_bg.spriteName = "common_frame_52_g";
					status3_bg.spriteName = "common_frame_52_g";
					status4_bg.spriteName = "common_frame_52_g";
					status3_title.spriteName = "common_frame_50_g";
					status4_title.spriteName = "common_frame_50_g";
					status4_title_2.spriteName = "common_frame_50_g";
				break;
				case ColorTypeDef.RED:
					//Color		=	ブフォトキシン
					status1_bg.spriteName = "common_frame_52_r";
					status3_bg.spriteName = "common_frame_52_r";
					status4_bg.spriteName = "common_frame_52_r";
					status3_title.spriteName = "common_frame_50_r";
					status4_title.spriteName = "common_frame_50_r";
					status4_title_2.spriteName = "common_frame_50_r";
				break;
				case ColorTypeDef.WHITE:
					//Color		=	ムーンストーン
					status1_bg.spriteName = "common_frame_52_w";
					status3_bg.spriteName = "common_frame_52_w";
					status4_bg.spriteName = "common_frame_52_w";
					status3_title.spriteName = "common_frame_50_w";
					status4_title.spriteName = "common_frame_50_w";
					status4_title_2.spriteName = "common_frame_50_w";
				break;
			}
		}


	};

	/// <summary>
	/// These are the lineups passed to Init, in the order their appeal clips play. hero_index
	/// points at the one shown now.
	/// </summary>
	private SvGachaLineup[] m_pickups;
	private int        hero_index;

	public HeroStatus     hero_status;

	public UICustomLabel rare_max_label;

	// 各HERO画像のURLをダウンロードしたキャッシュ名
	string[] loaded_textures = null;

	// 背景
	public UITexture bg;
	/// <summary>
	/// This target is passed to the 3D view in Init.
	/// </summary>
	public UITexture rendter_texture_target;

	// 3D谷
	private GachaBannerModelView m_3d_view;


	//=========================================================
	//
	// 処理用のモノ
	//
	private Procedure m_proc = new Procedure();
	//
	//=========================================================

	private const string BANNER_TOP_CLIP_NAME = "GachaTop";
	private const string BANNER_HERO_ANIM_CLIP_NAME = "GachaHeroInfo3D";
	private const string BANNER_EXIT = "GachaExit";
	public  UnityEngine.Animation anim;

	/// <summary>
	/// Awake runs when the prefab is instantiated, so the URL is set before the owner calls Init
	/// and the top banner download starts.
	/// </summary>
	void Awake()
	{
		// assetのサーバーURLを指定する
		this.banner_top.SetUrl(NetworkContext.bannerAssetURL);
	}

	void Start()
	{
		// 【gacha】星6キャラの取得
		const int MAX_HERO_NUM = 6;
		// The label is optional. When it is set, the constant 6 is formatted into the
		// GACHA_PARAM_MAX text.
		if (null != this.rare_max_label)
		{
			string bitarg = Localization.Get("GACHA_PARAM_MAX");
			bitarg = string.Format(bitarg, MAX_HERO_NUM);
			this.rare_max_label.SetTagText(bitarg);
		}
	}

	void Update()
	{
		m_proc.Execute();
	}

	void OnDestroy()
	{
		// Before Init there is nothing to release.
		if (loaded_textures != null) {
			AssetBundleManager.UnloadFile(loaded_textures);
		}
		// 3D谷破棄
		m_3d_view.Destroy();
	}

	#region @@ GachaBanner

	/// <summary>
	/// The texture array has one slot per pickup plus a final slot for the background. With 3
	/// pickups it has length 4: slots 0 to 2 hold hero textures, and slot 3 holds the background
	/// name, or stays null when img_bg is empty.
	/// </summary>
	public override void Init(SvGachaBanner banner_data, SvGachaLineup[] pickups = null)
	{
		m_pickups = pickups;

		// ダウンロードするファイル名を決めてリクエスト
		loaded_textures = new string[pickups.Length + 1];
		for (int i = 0; i < pickups.Length; ++i)
		{
			loaded_textures[i] = HeroUtil.GetTexturePath(pickups[i].hero_data.hero_id, CharacterData.CHARA_TEX_SIZE.L_SIZE);
		}

		// BG
		if (!string.IsNullOrEmpty(banner_data.img_bg))
		{
			loaded_textures[loaded_textures.Length - 1] = this.GetBgName(banner_data.img_bg);
		}
		AssetBundleManager.LoadFile(loaded_textures);

		// TOPバナー
		if (!string.IsNullOrEmpty(banner_data.img_top))
		{
			banner_top.StartDownLoad(banner_data.img_top);
		}

		// 3D谷
		m_3d_view = this.gameObject.AddComponent<GachaBannerModelView>();
		// A null img_top is passed to the 3D view as an empty string.
		m_3d_view.Initialize(banner_data.img_top == null ? string.Empty : banner_data.img_top, pickups, rendter_texture_target);

		// WaitForDL
		m_proc.Func = this.WaitForDL;
	}

	void OnEnable()
	{
		// If the banner is enabled again after loading, the loop restarts from the top clip and
		// the first hero. Before that, only the top clip plays, and WaitForDL stays in
		// m_proc.Func.
		if (IsLoadDone())
		{
			PlayFromBegining();
		} else
		{
			this.anim.Play(BANNER_TOP_CLIP_NAME);
		}
	}

	private bool IsLoadDone()
	{
		bool is_done = true;
		is_done = is_done && AssetBundleManager.IsDone;
		// This stays false while m_3d_view is null, which is the case before Init.
		is_done = is_done && (null != m_3d_view && m_3d_view.IsLoadDone());
		return is_done;
	}

	/// <summary>
	/// The models are set up and the background is applied only after IsLoadDone succeeds, and then
	/// the first loop starts.
	/// </summary>
	private void WaitForDL()
	{
		if (IsLoadDone() == false)
			return;

		// モデル準備
		m_3d_view.InitModel();

		// BG
		var bg_name = this.loaded_textures[this.loaded_textures.Length - 1];
		// An empty last slot means no background was requested, so bg keeps its current texture.
		if (!string.IsNullOrEmpty(bg_name))
		{
			bg.mainTexture = (Texture2D)ResourceLoader.Load(bg_name);
		}

		// m_proc.Func is cleared before PlayFromBegining puts the next step in it.
		m_proc.Func = null;
		this.PlayFromBegining();
	}

	private void PlayFromBegining()
	{
		// The index is reset so that every loop starts with the first pickup.
		hero_index = 0;
		this.anim.Play(BANNER_TOP_CLIP_NAME);
		m_proc.Func = this.WaitForTopAnim;
	}

	private void WaitForTopAnim()
	{
		if (this.anim.IsPlaying(BANNER_TOP_CLIP_NAME))
			return;

		m_proc.Func = null;
		PlayHeroAppealAnim(0);
	}

	private void PlayHeroAppealAnim(int index)
	{
		// With no pickups this returns without setting m_proc.Func, so playback stops after the
		// top clip.
		if (m_pickups == null || m_pickups.Length == 0)
			return;

		m_3d_view.BeginMotionAtIndex(index);
		hero_status.SetHero(m_pickups[index]);
		this.anim.Play(BANNER_HERO_ANIM_CLIP_NAME);
		m_proc.Func = this.WaitForHeroAppealAnim;
	}

	private void WaitForHeroAppealAnim()
	{
		if (this.anim.IsPlaying(BANNER_HERO_ANIM_CLIP_NAME))
			return;

		m_proc.Func = null;
		// With 2 pickups, the index goes from 0 to 1 and hero 1 plays. It then goes to 2, which
		// reaches Length, so the exit clip plays.
		hero_index++;
		if (m_pickups.Length <= hero_index)	// ピックアップセットの数と同じになったら
		{
			m_proc.Func = this.WaitForExitAnim;
			anim.Play(BANNER_EXIT);
		} else
		{
			PlayHeroAppealAnim(hero_index);
		}
	}

	private void WaitForExitAnim()
	{
		if (this.anim.IsPlaying(BANNER_EXIT))
			return;

		m_proc.Func = null;
		// After the exit clip, playback goes back to the top clip. The banner keeps cycling for as
		// long as it is enabled.
		PlayFromBegining();
	}
	#endregion
}
