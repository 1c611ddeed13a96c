/*
 * Keeps the island screen's badge icons in line with UserDataManager's badge state. Start wires
 * the mail button, hides the shop badge and refreshes once. After that, Update redraws whenever
 * UserDataManager.NewBadgeFlags differs from the value seen on the previous frame. InvalidateBadge
 * clears badges in UserDataManager before redrawing the same bits. Apply handles each bit of its
 * mask on its own, then sets the tab badge from the result.
 */
using UnityEngine;

public partial class SimNewBadgeManager : SingletonBase<SimNewBadgeManager>
{
    [SerializeField]
    private GameObject m_misison_badge;
    [SerializeField]
    private GameObject m_shop_badge;
    [SerializeField]
    private GameObject m_mail_badge;
    [SerializeField]
    private GameObject[] m_log_badge;
	[SerializeField]
	private UIEventListener m_mail_button;
	[SerializeField]
	private TweenPosition m_mail_tween;

	//タブ
	[SerializeField]
	private GameObject m_tab_badge;
	[SerializeField]
	private GameObject m_tab_friend_badge;
    [SerializeField]
    private GameObject m_tab_mail_badge;

	/// <summary>
	/// NewBadgeFlags as read at the end of the previous Start or Update; a difference means the
	/// flags changed since then.
	/// </summary>
	private int pre_new_flags;

	void Start()
	{
		m_mail_button.onClick = OnClickMailBoxButton;

		m_shop_badge.SetActive(false);
		Apply (63);
        pre_new_flags = UserDataManager.NewBadgeFlags;
	}

    private void OnCloseCpShop()
    {
    }

    /// <param name="gm_def_badge">適用したいメニューのバッジ</param>
    public void InvalidateBadge( int gm_def_badge )
    {
		// The data is cleared first so that Apply reads the new state.
		UserDataManager.InvalidateBadge( gm_def_badge );
        Apply(gm_def_badge);
	}

	void Update()
	{
         if ( UserDataManager.NewBadgeFlags != pre_new_flags )
         {
             Apply(45);
         }
        // Stored every frame, so each change triggers only one redraw.
        pre_new_flags = UserDataManager.NewBadgeFlags;
	}

    private void Apply( int gm_def_badge )
    {
        bool updated = false;

        // Walks each power of two up to the mask and handles only the bits set in it. For a mask
        // of 5, i runs 1, 2, 4: i=2 gives mask 0, and the loop ends at 8.
        for (int i = 1; i <= gm_def_badge; i <<= 1)
        {
            int mask = gm_def_badge & i;
            // Both mission bits share one badge, so either bit recomputes it from both flags.
            if (mask == GmDefBadge.EVENT_MISSION || mask == GmDefBadge.PERIOD_MISSION)
            {
                bool is_mission = UserDataManager.IsBadgeValid(GmDefBadge.PERIOD_MISSION);
                is_mission |= UserDataManager.IsBadgeValid(GmDefBadge.EVENT_MISSION);
                m_misison_badge.SetActive( is_mission );
            }
            else if (mask == GmDefBadge.MAIL_BOX)
            {
                bool is_mail = UserDataManager.IsBadgeValid(GmDefBadge.MAIL_BOX);
                m_mail_badge.SetActive( is_mail );

                // The mail tween slides forward while mail is waiting and back when it is not.
                if (is_mail)
                {
                    m_mail_tween.PlayForward();
                }
                else
                {
                    m_mail_tween.PlayReverse();
                }

                m_tab_mail_badge.SetActive(is_mail);
                // The tab badge lights when mail or a friend invite is pending.
                updated |= is_mail;
            }
            else if (mask == GmDefBadge.LOG)
            {
                bool is_log = UserDataManager.IsBadgeValid(GmDefBadge.LOG);
                foreach ( GameObject item in m_log_badge ) 
                {
                    item.SetActive( is_log );
                }
            }
            else if( mask == GmDefBadge.FRIEND )
            {
                bool is_invite = false;
                // Stops at the first friend marked new; with no friends the badge stays off.
                foreach( SvFriendProfileData friend in UserDataManager.Friends.Values )
                {
                    if( friend.is_new == NewBadgeFlag.FLAG_ON )
                    {
                        is_invite = true;
                        break;
                    }
                }
                
                m_tab_friend_badge.SetActive( is_invite );
                updated |= is_invite;
            }
            else if (mask == GmDefBadge.SHOP)
            {
                bool is_shop = UserDataManager.IsBadgeValid( GmDefBadge.SHOP );
                m_shop_badge.SetActive( is_shop );
            }
        }

        // The tab badge also stays lit from sub-badges set in earlier calls, so a mask without the
        // mail or friend bit leaves those sub-badges' share unchanged.
        m_tab_badge.SetActive( updated || m_tab_mail_badge.activeSelf || m_tab_friend_badge.activeSelf );
    }

	private void OnClickMailBoxButton( GameObject go  )
	{
		PresentBoxWindow.CreateAndOpen();
	}

}
