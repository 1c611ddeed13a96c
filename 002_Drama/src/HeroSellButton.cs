/*
 * Sells one owned hero after a chain of confirmation dialogs and a server request. Setup stores
 * the hero id and the optional hooks, and hides the button when the id is not in
 * UserDataManager.Heroes. A click first rejects leader, locked and defense heroes with a short
 * message. Otherwise it runs SellConfirm, ConfirmHeroHighRare, ConfirmCrewHighRare, FavoriteHero,
 * SellHero, CallbackSellHero and CompSellHero in that order, and each dialog step goes on only on
 * a YES reply. After the server succeeds, the hero is removed from local data and mSellComplete is
 * called from the result dialog's close handler.
 */
using System;

using UnityEngine;
using Valletor.Scripts.Audio.Objects;

public class HeroSellButton : MonoBehaviour
{
	[SerializeField]
	private UIButton	m_sell_button;
	[SerializeField]
	private UILabel		m_sell_label;

	/// <summary>
	/// Optional gate checked on click; null counts as allowed, and a false result stops the sale
	/// with no message.
	/// </summary>
	private Func<bool>	m_can_sell_request;
	private Action		mSellComplete;
	/// <summary>
	/// Optional hook run just before the request; it is given SellHero and must call it for the
	/// sale to go ahead.
	/// </summary>
	private Action<Action> m_before_sell_request;

	// 売却する艦の情報
	private long				m_selected_hero_id = 0;
	private ConnectBase			m_Connector = new ConnectBase();

	// Draw とか
	private void Awake()
	{
		if (m_sell_label != null) {
			m_sell_label.text = Localization.Get( "HERO_SELL_BUTTON" );
		}
		
		// Uses assignment, so any click handler already on the button is replaced.
		UIEventListener.Get(m_sell_button.gameObject).onClick = OnSellButton;
	}
	
	// データセット
	public void Setup( long user_hero_id , Action sell_comp = null, Func<bool> can_cell = null ,
						Action<Action> before_sell = null )
	{
		// An unknown id hides the button, and OnSellButton checks the id again because the data
		// can change after Setup.
		gameObject.SetActive( UserDataManager.Heroes.ContainsKey( user_hero_id ) );
		m_selected_hero_id = user_hero_id;
		mSellComplete = sell_comp;
		m_can_sell_request = can_cell;
		m_before_sell_request = before_sell;
	}
	
	// 売却ボタンが押されたら
	private void OnSellButton( GameObject go )
	{
		if( UserDataManager.Heroes.ContainsKey( m_selected_hero_id ) == false )
		{
			return;
		}

		var hero = UserDataManager.Heroes[ m_selected_hero_id ];

		// The checks run in a fixed order, so a hero that is both leader and locked only shows the
		// leader message.
		if ( hero.is_leader == 1 )
		{
			DisplayLeader();
		}
		else if ( hero.is_locked == 1 )
		{
			DisplayLocked();
		}
		else if ( hero.defense_user_ship_id != 0 )
		{
			DisplayDefense();
		}
		else
		{
			if ( m_can_sell_request == null || m_can_sell_request() == true )
			{
				SellConfirm();
			}
		}
	}

	private void DisplayLeader()
	{
		SingletonBase<UIInstantMessage>.Instance.Add( Localization.Get( "HERO_SELL_CANT_SELL_IS_LEADER" ) );
	}

	private void DisplayLocked()
	{
		SingletonBase<UIInstantMessage>.Instance.Add( Localization.Get( "HERO_SELL_CANT_SELL_IS_LOCKED" ) );
	}

	private void DisplayDefense()
	{
		SingletonBase<UIInstantMessage>.Instance.Add( Localization.Get( "HERO_SELL_CANT_SELL_IS_DEFENSE" ) );
	}

	// 売却確認
	private void SellConfirm()
	{
		string msg = string.Empty;
		// 艦の売却
		{
			string str = Localization.Get( "HERO_SELL_CONFIRM" );
			var user_hero = UserDataManager.Heroes[ m_selected_hero_id ];
			int rarity = user_hero.rarity;
			string name = HeroUtil.GetName( user_hero.hero_id );
			int ship_price = HeroUtil.GetSellPrice( m_selected_hero_id );
			// Format arguments are {0} rarity, {1} name and {2} the formatted sell price.
			msg += string.Format( str , rarity , name , SimFunc.GetResourcesStr( ship_price ) );
		}
		
		// 艦に乗り込んでいる武将の売却
		var s = UserDataManager.Soldiers[ m_selected_hero_id ];
		// Crew prices are summed into one line; for example, two crew worth 100 and 250 append the
		// crew text with 350 on a new line.
		if ( s.crew_list != null && s.crew_list.Length > 0 )
		{
			int crew_price = 0;
			foreach( SvUserCrewData crew in s.crew_list )
			{
				crew_price += CrewUtil.GetSellPrice( crew.user_crew_id );
			}

			{
				string str = Localization.Get( "HERO_SELL_CONFIRM_CONTAIN_CREW" );
				msg += "\n" + string.Format( str , crew_price );
			}
		}

		UIDialogData dialog = new UIDialogData( string.Empty , msg , DialogBase.Type.Confirm , Localization.Get("DIALOG_BUTTON_OK"), Localization.Get("DIALOG_BUTTON_OK") );
		Action<WindowResponse.Reply> on_close = ( WindowResponse.Reply rep ) =>
		{
			if( rep == WindowResponse.Reply.YES )
			{
				ConfirmHeroHighRare();
			}
		};

		DialogMessage.Open( dialog , null , on_close ,
		                    true , UIAnchor.Side.Center , PANEL_TYPE.UI_DIALOG , true );
	}
	// レアリティ高い艦載の売却確認
	private void ConfirmHeroHighRare()
	{
		var hero = UserDataManager.Heroes[ m_selected_hero_id ];
		// Rarity 3 or above adds an extra warning dialog; rarity 2 goes straight to the crew
		// check.
		if( hero.rarity >= 3 )
		{
			string msg = Localization.Get( "HERO_SELL_CONFIRM_HIGH_RARE" );
			UIDialogData dialog = new UIDialogData( string.Empty , msg , DialogBase.Type.Confirm , Localization.Get("DIALOG_BUTTON_OK"), Localization.Get("DIALOG_BUTTON_OK") );
			Action<WindowResponse.Reply> on_close = ( WindowResponse.Reply rep ) =>
			{
				if( rep == WindowResponse.Reply.YES )
				{
					ConfirmCrewHighRare();
				}
			};
			
			DialogMessage.Open( dialog , null , on_close ,
			                    true , UIAnchor.Side.Center , PANEL_TYPE.UI_DIALOG , true );
		}
		else
		{
			ConfirmCrewHighRare();
		}
	}

	// レアリティ高い武将の売却確認
	private void ConfirmCrewHighRare()
	{
		var s = UserDataManager.Soldiers[ m_selected_hero_id ];

		bool has = false;
		if ( s.crew_list != null && s.crew_list.Length > 0 )
		{
			foreach( SvUserCrewData crew in s.crew_list )
			{
				// Stops at the first crew member of rarity 3 or above, since one is enough to show
				// the warning.
				if( crew.rarity >= 3 )
				{
					has = true;
					break;
				}
			}
		}
		
		if( has ==  true )
		{
			string str = Localization.Get( "HERO_SELL_CONFIRM_HIGH_RARE_CONTAIN_CREW" );
			string msg = str;
			UIDialogData dialog = new UIDialogData( string.Empty , msg , DialogBase.Type.Confirm , Localization.Get("DIALOG_BUTTON_OK"), Localization.Get("DIALOG_BUTTON_OK") );
			Action<WindowResponse.Reply> on_close = ( WindowResponse.Reply rep ) =>
			{
				if( rep == WindowResponse.Reply.YES )
				{
					FavoriteHero();
				}
			};
			
			DialogMessage.Open( dialog , null , on_close ,
			                    true , UIAnchor.Side.Center , PANEL_TYPE.UI_DIALOG , true );
		}
		else
		{
			FavoriteHero();
		}
	}

	private void FavoriteHero()
	{
		if( m_before_sell_request != null )
		{
			m_before_sell_request( SellHero );
		}
		else
		{
			SellHero();
		}
	}
	// 艦載売却
	private void SellHero()
	{
		// The single-id array is reused for the tracker and for the completion step.
		var request_ids = new long[] { m_selected_hero_id };

		var request = GameSellUserHeroesRequest.Create( request_ids );
		m_Connector.Request( request , ( bool success , ServerWebResponse response ) =>
		                    {
			// On failure nothing happens, so local data keeps the hero.
			if( success == true )
			{
				var res = response as GameSellUserHeroesResponse;
				CallbackSellHero( request_ids , res.total_hero_price , res.total_crew_price );
			}
		} ,
		                    false );
	}

	// 売却サーバー処理完了
	private void CallbackSellHero( long[] ids , int hero_price , int crew_price )
	{
		Valletor.Scripts.Trackers.ValletorTrackingController.Instance.trackSellHero( ids, hero_price, crew_price );
		
		CompSellHero( ids , hero_price , crew_price );
	}

	private void CompSellHero( long[] ids , int hero_price , int crew_price )
	{
		// The hero is read before DeleteHero below, because the dialog text needs its rarity and
		// name.
		var hero = UserDataManager.Heroes[ ids[0] ];
		int rarity = hero.rarity;
		string name = HeroUtil.GetName( hero.hero_id );
		string message = string.Empty;
		// A crew price above zero picks the message that also shows the crew amount as {3}.
		if( crew_price > 0 )
		{
			message = Localization.Get( "HERO_SELL_COMPLETE_CONTAIN_CREW" );
			message = string.Format( message , rarity , name , hero_price , crew_price );
		}
		else
		{
			message = Localization.Get( "HERO_SELL_COMPLETE" );
			message = string.Format( message , rarity , name , hero_price );
		}
		UIDialogData dialog = new UIDialogData( string.Empty  , message , DialogBase.Type.Confirm , Localization.Get("DIALOG_BUTTON_OK"), Localization.Get("DIALOG_BUTTON_OK") );
		Action<WindowResponse.Reply> on_close = ( WindowResponse.Reply rep ) =>
		{
			// Runs whatever reply closes the dialog.
			if( mSellComplete != null )
			{
				mSellComplete();
			}
		};
		
		DialogMessage.Open( dialog , null , on_close ,
		                    true , UIAnchor.Side.Center , PANEL_TYPE.UI_DIALOG , true );

		// フォーメーション上から削除
		// シミュ中は武将の編成が行われているので、艦船情報を取得し直す必要がある
		if( SimMain.GetSimMain() != null )
		{
			// Passes the hero's user id so the simulation's character data is reloaded, since the
			// simulation holds its own formation.
			SimMain.GetSimMain().GetCharaManager.ReloadHero( hero.user_hero_id , 0 );
		}

		// Deletion comes last because the dialog text and the simulation reload both read the hero
		// first.
		foreach( long id in ids )
		{
			UserDataManager.DeleteHero( id );
		}
	}
}
