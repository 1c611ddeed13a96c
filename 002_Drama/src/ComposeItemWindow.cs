/*
 * Shows a dialog with one training item's name, explanation, flavor text, large icon and rarity
 * stars, read from BaseDataManager. Open creates the window from its prefab, fills it through
 * SetupInfo, keeps the optional reply callback and opens it. Close sends a Deny reply. OnClosed
 * then destroys the window and clears the callback so no later reply reaches it.
 */
using UnityEngine;
using System;

public class ComposeItemWindow : WindowContentBase
{
    [SerializeField]
    protected UILabel m_description = null;
    [SerializeField]
    protected UILabel m_fravor = null;
    [SerializeField]
    protected AsyncTexture m_texture = null;

    [SerializeField]
    protected GameObject m_rarity_star = null;
    [SerializeField]
    protected UIGrid m_rarity_grid = null;

    /// <summary>
    /// Cleared in DestroyWindow, so a reply can only reach the caller before the window is
    /// destroyed.
    /// </summary>
    public event Action<WindowResponse.Reply> eventWindowResponce;

    //----------

    protected override void Awake()
    {
        base.Awake();
    }

    protected override void OnOpend()
    {
        base.OnOpend();
    }
    protected override void OnClosed()
    {
        base.OnClosed();
        // Destroying on close means each Open builds a new window from the prefab.
        DestroyWindow();
    }
    public override void DestroyWindow()
    {
        base.DestroyWindow();
        eventWindowResponce = null;
    }

    /// <summary>
    /// The callback is attached only when it is not null; Close notifies it when it is set and
    /// always closes.
    /// </summary>
    public static ComposeItemWindow Open(int item_category, int item_id, Action<WindowResponse.Reply> closed)
    {
        ComposeItemWindow item_window = WindowBase.Create<ComposeItemWindow>("Assets/Resources/Prefabs/Interfaces/Compose/compose_item_window.prefab",
        PANEL_TYPE.UI_DIALOG, UIAnchor.Side.Center);
        item_window.SetupInfo(item_category, item_id);

        if (closed != null)
        {
            item_window.eventWindowResponce = closed;
        }
        item_window.Open();
        return item_window;
    }

    /// <summary>
    /// With no response callback, this override only closes the window.
    /// </summary>
    public override void Close()
    {
        if (eventWindowResponce != null)
        {
            // Closing always replies Deny; this class sends no other reply.
            eventWindowResponce(WindowResponse.Reply.Deny);
        }
        m_window.Close();
    }

    public void SetupInfo(int item_category, int item_id)
    {
        SvItemTrainingData training = BaseDataManager.GetItemTraningData(item_category, item_id);
        m_window.TitleText = training.name;
        m_description.text = training.explanation;
        m_fravor.text = training.flavor;
        // The large icon path is built from the item's icon_ll_name.
        m_texture.SetTexture("Assets/Download/Textures/Item/LL/" + training.icon_ll_name + ".png");
        // Starts at 1, so rarity 4 adds three stars and rarity 1 adds none.
        for (int i = 1; i < training.rarity; i++)
        {
            Transform star = ((GameObject)SceneManager.Instantiate(m_rarity_star)).transform;
            star.parent = m_rarity_grid.transform;
            star.localPosition = Vector3.zero;
            star.localScale = Vector3.one;
        }
        // Asks the grid to lay out the newly added stars.
        m_rarity_grid.repositionNow = true;
    }
}
