/*
 * Represents a hero or crew character in the simulation area. Each Load overload stores its data
 * and instantiates the matching model under this transform, and Init then starts an idle motion.
 * The character ignores taps and cancel and reports every placement as valid.
 */
using UnityEngine;

/// <summary>
/// 箱庭キャラ
/// </summary>
public class SimChara : SimTapObject {
    public SvUserHeroData m_user_hero_data;

    public SvUserCrewData m_user_crew_data;
    /// <summary>
    /// モデル。
    /// </summary>
    private CharaModel m_model;

    /// <summary>
    /// True only after the hero Load overload, because crew characters have no hero data.
    /// </summary>
    public bool IsHero{ get{ return null != m_user_hero_data; } }

    /// <summary>
    /// Includes plain IDLE, so a rare hero can also draw the normal idle.
    /// </summary>
    public static readonly BTL_MOTION[] s_rare_idle_motion = new BTL_MOTION[]
    {
        BTL_MOTION.IDLE,
        BTL_MOTION.IDLE_AJITO_GYM,
        BTL_MOTION.IDLE_AJITO_LYING,
    };

    public override void OnTapEvent() {
        //キャラタップは何もしない
    }

    /// <summary>
    /// 建物の設定が戻れる時に呼び出されます。
    /// </summary>
    public override void Cancel()
    {
        //キャラ配置戻るボタンは無いので何もしないはずです。
    }

    /// <summary>
    /// 設置しても大丈夫かを返します。
    /// </summary>
    public override bool IsSetOK()
    { 
        return true;
    }

    public void Load(SvUserHeroData sv_data, int idx) {
        m_index = idx;
        m_user_hero_data = sv_data;

        m_model = new HeroModel(
            transform,
            m_user_hero_data.hero_id,
            HeroUtil.IsAwoken(m_user_hero_data.hero_id), true);
        m_model.Instantiate();
    }

    public void Load(SvUserCrewData sv_data, int idx) {
        m_index = idx;
        m_user_crew_data = sv_data;

        m_model = new CrewModel(
            transform,
            m_user_crew_data.crew_id);
        m_model.Instantiate();
    }

    public void SetPosition(Vector3 pos) {
        gameObject.transform.position = pos;
    }

    /// <summary>
    /// 初期化
    /// </summary>
    public void Init(){
        PlayIdleMotion();
    }

    public void PlayMotion(BTL_MOTION type) {
        if (m_model != null) {
            m_model.PlayMotion(type);
        }
    }

    public void PlayIdleMotion()
    {
        // Only heroes with rarity 5 or more get a random pick. Crews and lower-rarity heroes
        // always play IDLE.
        if (null != m_user_hero_data && IsRare(m_user_hero_data.rarity)) {
            // The integer Random.Range excludes its upper bound, so num is 0 to 2.
            int num = Random.Range(0, s_rare_idle_motion.Length);
            m_model.PlayMotion(s_rare_idle_motion[num]);
        } else {
            PlayMotion(BTL_MOTION.IDLE);
        }
    }

    /// <summary>
    /// レアリティがレア以上なら真
    /// </summary>
    /// <returns>レアリティがレア以上なら<c>true</c>, そうでなければ<c>false</c>.</returns>
    /// <param name="rarity">レアリティ</param>
    private bool IsRare(int rarity)
    {
        return (5 <= rarity);
    }
}
