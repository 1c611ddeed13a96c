/*
 * A list row that replays either one named drama (SetDrama) or a quest's start and end dramas
 * (SetQuestData). Pressing play queues them in a new DramaQuePlayer and runs it as a coroutine on
 * this cell.
 */
using UnityEngine;

public class DramaCell : OpenAjustCell {
  public UILabel title;
  public UILabel sub_title;
  public UIEventListener play_button;

  SvQuestData         quest_data;
  string              drama_name;


  public override void Awake() {
    base.Awake();
    play_button.onClick = OnClicked_Play;
  }

  public override void Start() {
    base.Start();
  }

  public override void OnDestroy() {
    base.OnDestroy();
  }

  public void SetDrama( string drama_name, string title, string description ) {
    this.title.text = title;
    this.sub_title.text = description;
    this.drama_name = drama_name;
  }

  public void SetQuestData( SvQuestAllData user_data, SvQuestData quest_data ) {
    this.title.text = quest_data.title_text;
    this.sub_title.text = quest_data.detail_text;
    this.quest_data = quest_data;
  }

  void OnClicked_Play( GameObject go ) {
    // Clicks are ignored while any drama data is still loading.
    if ( DramaDataManager.IsLoading ) { return; }

    DramaQuePlayer dramaPlayer = new DramaQuePlayer();

    // Once quest data is set, it takes precedence over drama_name. RequestQueue drops invalid
    // names, so a quest with only one valid drama plays just that one.
    if ( quest_data != null ) {
      dramaPlayer.RequestQueue( quest_data.start_drama_name );
      dramaPlayer.RequestQueue( quest_data.end_drama_name );
    } else {
      dramaPlayer.RequestQueue( drama_name );
    }

    this.StartCoroutine( dramaPlayer.Play() );
  }

  // ここからラップ
  public override void Close() { base.Close(); }

  public override void Open() { base.Open(); }
}
