/*
 * Builds the top menu of the drama collection, with one cloned button for each of the main, sub
 * and character categories. A click routes Main, Sub and Event to the shared second page, which is
 * then told the type, and routes Chara to the character page. Init must pass the fader and window
 * to this page and both subpages before use; it also hides the subpages and the back button. The
 * back button is hidden on this page and shown again when it deactivates.
 */
using System;
using UnityEngine;

public class TopPage : DramaCollectionPageBase
{
	public enum DramaType
	{
		Main,
		Sub,
		Chara,
		Event
	}

	private class DramaCategoryButton
	{
		public DramaType type;

		public string title;

		public UIEventListener.VoidDelegate callback;

		public DramaCategoryButton(DramaType type, string title, UIEventListener.VoidDelegate callback)
		{
			this.type = type;
			this.title = title;
			this.callback = callback;
		}
	}

	private DramaCategoryButton[] buttons;

	public SecondPage second_page;

	public CharacterPage chara_page;

	public Action<DramaType> eventResponse;

	public GameObject orig_button;

	public UIScrollView scroll_view;

	public UITable table;

	private void Awake()
	{
		buttons = new DramaCategoryButton[3];
		this.buttons[0] = new DramaCategoryButton(DramaType.Main, Localization.Get("DRAMA_COLLE_MAINSTORY"), OnClicked_MainStory);
		this.buttons[1] = new DramaCategoryButton(DramaType.Sub, Localization.Get("DRAMA_COLLE_SUBSTORY"), OnClicked_SubStory);
		this.buttons[2] = new DramaCategoryButton(DramaType.Chara, Localization.Get("DRAMA_COLLE_CHARACTER"), OnClicked_CharaStory);
		for (int i = 0; i < buttons.Length; i++)
		{
			GameObject gameObject = this.DuplicateButton(i);
			gameObject.transform.parent = this.table.transform;
		}
		// The template is deactivated only after cloning, so the clones stay active. All clones
		// are placed under the table.
		this.orig_button.SetActive(false);
	}

	public void Init(UIComponentFader fader, FullWindow window)
	{
		base.Fader = fader;
		base.Window = window;
		this.second_page.Fader = fader;
		this.second_page.Window = window;
		this.chara_page.Fader = fader;
		this.chara_page.Window = window;
		window.m_backbutton.Apply(null);
		base.Window.m_backbutton.backButton.gameObject.SetActive(false);
		this.second_page.gameObject.SetActive(false);
		this.chara_page.gameObject.SetActive(false);
	}

	public GameObject DuplicateButton(int index)
	{
		GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(orig_button);
		UILabel componentInChildren = gameObject.GetComponentInChildren<UILabel>();
		componentInChildren.text = buttons[index].title;
		// Assigning onClick replaces any existing handler instead of adding to it.
		UIEventListener.Get(gameObject).onClick = buttons[index].callback;
		return gameObject;
	}

	public override void OnActivatePage()
	{
		base.Window.m_backbutton.backButton.gameObject.SetActive(false);
	}

	public override void OnDeactivatePage()
	{
		base.Window.m_backbutton.backButton.gameObject.SetActive(true);
	}

	private void SendPage(DramaType type)
	{
		switch (type)
		{
		case DramaType.Main:
		case DramaType.Sub:
		case DramaType.Event:
			// The page switch happens before Request, so the second page is active when it
			// receives the type.
			base.SendNextPageTo(second_page);
			second_page.Request(type);
			break;
		case DramaType.Chara:
			base.SendNextPageTo(chara_page);
			break;
		}
		SeManager.PlaySelect();
	}

	private void OnClicked_MainStory(GameObject go)
	{
		SendPage(DramaType.Main);
	}

	private void OnClicked_SubStory(GameObject go)
	{
		SendPage(DramaType.Sub);
	}

	private void OnClicked_CharaStory(GameObject go)
	{
		SendPage(DramaType.Chara);
	}

	private void OnClicked_EventStory(GameObject go)
	{
		SendPage(DramaType.Event);
	}
}
