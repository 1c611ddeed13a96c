/*
 * Hosts a drama as a singleton scene: on awake it creates the player from DramaDataManager, turns
 * off the player's panel fade and, depending on m_is_before_rts, routes the player's fade-out
 * either to starting the last quest's battle or to a scene change. Both routes set IsDone
 * afterward. OnDestroy ends the player and clears the manager's flags.
 */
using UnityEngine;

public class DramaSceneMain : SingletonBase<DramaSceneMain>
{
    private DramaPlayer drama_player;
    public bool IsDone { get; private set; }

    protected override void OnSingletonAwake()
    {
        base.OnSingletonAwake();

        IsDone = false;

        //読み込んだドラマの実体化生成
        drama_player = DramaDataManager.Instance.InstantiateDrama();

        drama_player.do_panel_fade = false;//シーン遷移自体にフェードをいれているので、フェードは行わない

		//フェードアウト後のコールバックを登録する
        if(DramaDataManager.Instance.m_is_before_rts){
            drama_player.eventFadeOut += OnFadeOut_StartRTS;
        }else{
            drama_player.eventFadeOut += OnFadeOut_ChangeScene;
        }

        drama_player.m_fade.SetColor(Color.black);
    }

    void OnFadeOut_ChangeScene()
    {
        ChangeSceneParam param = DramaDataManager.Instance.m_change_scene_param;

        if (param != null) {
            // A scene value of back returns to the previous scene; any other value changes scene
            // with the given parameters. The parameter is cleared in every case.
            if (param.scene == "back") {
                SceneManager.BackScene(param.fadein, param.use_loading);
            }
            else {
                SceneManager.ChangeScene(param);
            }
        }

        DramaDataManager.Instance.m_change_scene_param = null;

        this.IsDone = true;
    }
    void OnFadeOut_StartRTS()
    {
        BtlStart.StartQuestBattle(QuestUtil.GetLastQuestId());

        this.IsDone = true;
    }

    void OnDestroy()
    {
        drama_player.End();
        DramaDataManager.Instance.m_is_before_rts = false;
        DramaDataManager.Instance.m_change_scene_param = null;
    }

    private void SendMessageBack()
    {
        ApplicationQuitConfirmDialog.Open();
    }
}
