/*
 * Scene controller that waits for the data tables to load, then builds the scout UI root and a top
 * full-window bar inside one UI group. Only the panel for the static s_shoptype is left enabled.
 * On destroy the choice is reset to Scout, so later entries default to the scout screen, and the
 * object pushed on StaticManager at the end of Start is popped.
 */
using UnityEngine;

public class ScoutMain : SceneObject
{
    public enum ShopType
    {
        Scout,
        DecoPointShop,
    }

    public static ShopType s_shoptype = ShopType.Scout;

    public bool develop = false;

    [SerializeField]
    FullWindow bar_top = null;

    private System.Collections.IEnumerator Start()
    {
        // Start runs as a coroutine and waits one frame per loop so the UI is not built before the
        // tables are ready.
        while (DataTableManager.IsLoading())
        {
            yield return null;
        }

        UIManager.BeginGroup("scout");

        var name = "Assets/Resources/Prefabs/Interfaces/Scout/ScoutUIRoot.prefab";
        GameObject obj = UIManager.Create(name, null, null);

        // Both panel components sit on the same root object; the one not in use is disabled.
        if (s_shoptype == ShopType.Scout)
        {
            if (develop)
            {
                var scout = obj.GetComponent<ScoutUI>();
                scout.develop = true;
            }

            var deco = obj.GetComponent<DecoPointShopUI>();
            deco.enabled = false;
        }
        else if (s_shoptype == ShopType.DecoPointShop)
        {
            var scout = obj.GetComponent<ScoutUI>();
            scout.enabled = false;
        }

        var go = UIManager.Create("Assets/Resources/Prefabs/Interfaces/Common/common_full_window.prefab", null, "bar_top");
        this.bar_top = go.GetComponent<FullWindow>();
        this.bar_top.BgVisible = false;
        this.bar_top.CloseButtonDelegate = this.OnClicked_BackScene;

        UIManager.EndGroup();

        StaticManager.Push(base.gameObject);
    }

    protected override void OnSingletonDestroy()
    {
        base.OnSingletonDestroy();

        s_shoptype = ShopType.Scout;

        StaticManager.Pop(base.gameObject);
    }

    public override void OnRebootTransition()
    {
        SimGround.EnableDestoryWhenChangeScene();

        base.OnRebootTransition();
    }

    private void OnClicked_BackScene(GameObject btn)
    {
        SceneManager.BackScene(true, false);
    }

    private void SendMessageBack()
    {
        // During the tutorial, the back action opens the quit confirmation instead of leaving the
        // scene.
        if (TutorialManager.IsTutorial)
        {
            ApplicationQuitConfirmDialog.Open();
        }
        else
        {
            OnClicked_BackScene(base.gameObject);
        }
    }
}
