using UnityEngine;

/// <summary>
/// The guild panel's window: the no-guild page with Join and Create, the close button, the black
/// veil and the help, and the search page's two tabs, toggles of one group that switch its pages;
/// the guild war's help window with its close button.
/// </summary>
public static partial class GameScene
{
    static partial void LayoutGuild(GameObject panelRoot)
    {
        GuildController guild = Panel<GuildController>(panelRoot, EUiPanel.Guild);
        GameObject g = guild.gameObject;
        guild.NoGuild = Nested(g, "Window/NoGuild");
        guild.ButtonJoin = Button(guild.NoGuild, "ButtonJoin");
        Button(guild.NoGuild, "ButtonCreate");
        guild.ButtonClose = Button(g, "Window/ButtonClose");
        guild.Black = Button(g, "Window/Black");
        Button(g, "Window/ButtonHelp");

        GuildSearchInfo search = guild.GuildSearchPanel;
        search.LabelSearchValue = Child(search.ObjSearch, "InputSearch").AddComponent<UIInput>();
        search.ToggleSearch = Tab(search.gameObject, "ToggleSearch");
        search.ToggleRecommend = Tab(search.gameObject, "ToggleRecommend");
        UIToggledObjects pages = search.ToggleSearch.gameObject.AddComponent<UIToggledObjects>();
        pages.activate.Add(search.ObjSearch);
        pages.deactivate.Add(search.ObjRecommend);

        // The guild war's help, shown on the first entry to its map, closes by its button.
        GuiController help = Panel<GuiController>(panelRoot, EUiPanel.GuildBattleHelp);
        Button(help.gameObject, "ButtonClose").onClick.Add(new EventDelegate(help.Close));
    }

    // A tab of the guild search: a toggle of its group, tapped through its collider.
    private static UIToggle Tab(GameObject parent, string name)
    {
        GameObject tab = Child(parent, name);
        tab.AddComponent<BoxCollider>();
        UIToggle toggle = tab.AddComponent<UIToggle>();
        toggle.group = 31;
        return toggle;
    }
}
