using UnityEngine;

public static partial class GameScene
{
    // The controls that open the event battles' panels: the dungeon menu's castle rush opens the
    // castle intrude; the event panel's entries open Jim's treasure, Hero Sam's adventure and the
    // world boss.
    static partial void LayoutEvents(GameObject panelRoot)
    {
        GameObject pve = panelRoot.transform.Find(EUiPanel.PveMenu.ToString()).gameObject;
        Button(pve, "Multiplayer/CastleIntrude/CastleRush").onClick.Add(new EventDelegate(Panel<GuiController>(panelRoot, EUiPanel.ActivityCastleIntrude).Open));
        GameObject entries = Child(panelRoot.transform.Find(EUiPanel.Event.ToString()).gameObject, "Activities");
        Button(entries, "ChallengeJim").onClick.Add(new EventDelegate(Panel<GuiController>(panelRoot, EUiPanel.ActivityCastleIntrude2).Open));
        Button(entries, "SamHero").onClick.Add(new EventDelegate(Panel<GuiController>(panelRoot, EUiPanel.ActivityCastleIntrude3).Open));
        Button(entries, "WorldBoss").onClick.Add(new EventDelegate(Panel<GuiController>(panelRoot, EUiPanel.ActivityWorldBoss).Open));
    }
}
