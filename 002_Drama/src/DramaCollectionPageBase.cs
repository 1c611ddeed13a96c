/*
 * Base class for pages in the collection window that swap through a fader. SendNextPageTo and
 * SendPreviousPage deactivate the current page. When its fade-out ends, the fade-end handler hides
 * this page, shows and activates the target, and subscribes the target's matching handler. The
 * target's fade-in completion then enables the back button. prevPage is set only by
 * SendNextPageTo, so going back needs a page reached that way.
 */
using UnityEngine;

public abstract class DramaCollectionPageBase : MonoBehaviour {
  public FullWindow Window { protected get; set; }

  public UIComponentFader Fader { get; set; }

  public FullWindow.BackButtonSystem Backbutton { get { return Window.m_backbutton; } }

  public abstract void OnActivatePage();
  public virtual void OnActivatedPage() {}
  public abstract void OnDeactivatePage();
  public virtual void OnDeactivatedPage() {}


  DramaCollectionPageBase nextPage;
  DramaCollectionPageBase prevPage;

  void ActivatePage() {
    OnActivatePage();
    if ( Fader != null )
      Fader.StartFade( UIComponentFader.DIRECTION.IN );
    // The back button is cleared during the transition and set again when the fade-in finishes.
    Backbutton.Apply( null );
  }

  void DeactivatePage() {
    OnDeactivatePage();
    if ( Fader != null )
      Fader.StartFade( UIComponentFader.DIRECTION.OUT );
    Backbutton.Apply( null );
  }

  public void SendNextPageTo( DramaCollectionPageBase page ) {
    // Requests made during a fade are dropped; unlike ActivatePage, this path requires Fader to be
    // set.
    if ( Fader.IsFading ) { return; }
    Fader.eventFadeEnd += fader_eventFadeEnd_NextPage;
    nextPage = page;
    nextPage.prevPage = this;
    this.DeactivatePage();
  }
  public void SendPreviousPage( GameObject go ) {
    if ( Fader.IsFading ) { return; }
    Fader.eventFadeEnd += fader_eventFadeEnd_PrevPage;
    this.DeactivatePage();
  }

  void fader_eventFadeEnd_NextPage( UIComponentFader.DIRECTION direction ) {
    if ( direction == UIComponentFader.DIRECTION.OUT ) {
      OnDeactivatedPage();
      this.gameObject.SetActive( false );
      nextPage.gameObject.SetActive( true );
      nextPage.ActivatePage();
      // Hands the handler to the new page, so its fade-in end installs the back button and calls
      // OnActivatedPage.
      nextPage.Fader.eventFadeEnd += nextPage.fader_eventFadeEnd_NextPage;
      nextPage = null;
    }
    else if ( direction == UIComponentFader.DIRECTION.IN ) {
      Backbutton.Apply( SendPreviousPage );
      OnActivatedPage();
    }
    // The handler unsubscribes itself after every fade end, whichever direction it was.
    Fader.eventFadeEnd -= fader_eventFadeEnd_NextPage;
  }
  void fader_eventFadeEnd_PrevPage( UIComponentFader.DIRECTION direction ) {
    if ( direction == UIComponentFader.DIRECTION.OUT ) {
      OnDeactivatedPage();
      this.gameObject.SetActive( false );
      prevPage.gameObject.SetActive( true );
      prevPage.ActivatePage();
      prevPage.Fader.eventFadeEnd += prevPage.fader_eventFadeEnd_PrevPage;
      prevPage = null;
    }
    else if ( direction == UIComponentFader.DIRECTION.IN ) {
      Backbutton.Apply( SendPreviousPage );
      OnActivatedPage();
    }
    Fader.eventFadeEnd -= fader_eventFadeEnd_PrevPage;
  }
}
