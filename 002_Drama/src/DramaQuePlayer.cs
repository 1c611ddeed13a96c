/*
 * Plays queued dramas one after another as a coroutine. Each drama is loaded behind a black fade
 * and shown. When it fires its own fade-out, the next one follows behind a white loading screen,
 * or the run ends with a black fade. Afterwards the screen fades clear, and the BGM that was
 * playing before is restarted, or stopped if none was.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class DramaQuePlayer {
  string before_bgm;

  Queue< string > dramaQueue = new Queue<string>();

  public void RequestQueue( string drama_name ) {
    // "NONE" or an empty name is no drama (as DramaList.IsValidDrama has it): nothing to play.
    if ( string.IsNullOrEmpty( drama_name ) || drama_name == "NONE" ) { return; }
    dramaQueue.Enqueue( drama_name );
  }

  public IEnumerator Play() {
    // With an empty queue it returns without touching the fades or the BGM.
    if ( dramaQueue.Count == 0 ) { yield break; }

    before_bgm = BgmManager.CrntBgmName;

    bool looped = false;
    while ( 0 < dramaQueue.Count ) {
      var name = dramaQueue.Dequeue();

      Fade.Start( Color.black, 0.4f );
      SingletonBase<DramaDataManager>.Instance.Load( name, false );
      while ( DramaDataManager.IsLoading || !Fade.IsDone ) { yield return null; }

      bool wait4dramafade = true;

      DramaPlayer drama = SingletonBase<DramaDataManager>.Instance.InstantiateDrama();
      drama.do_panel_fade = false;
      drama.m_fade.SetColor( Color.black );
      drama.eventFadeOut += delegate() { wait4dramafade = false; };
      // After the first drama, the loading screen left by the previous iteration is cleared as
      // well as the fade.
      drama.eventFadeIn  += delegate() { if ( looped ) { Loading.Start( Color.clear, 0.5f ); } Fade.Start( Color.clear, 0.5f ); };

      while (!Fade.IsDone) { yield return null; }
      // Waits until the drama itself raises eventFadeOut.
      while ( wait4dramafade ) { yield return null; }

      // ドラマ起動中に暗転が消えないように再度暗くしておく
      drama.m_fade.Begin( Color.black, 0.4f );

      if ( dramaQueue.Count == 0 ) {
        Fade.Start( Color.black, 0.4f );
        while ( !Fade.IsDone ) { yield return null; }
      } else {
        Loading.Start( Color.white, 0.4f );
        while ( !Loading.IsDone ) { yield return null; }
        looped = true;
      }

      // The drama is ended only once the screen is covered, so its teardown is not visible.
      drama.End();
    } // while ( 0 < dramaQueue.Count )

    Fade.Start( Color.clear, 1f );
    if (!string.IsNullOrEmpty(before_bgm)) {
    BgmManager.StartBGM( before_bgm );
    } else {
      BgmManager.StopBGM();
    }
  }
}
