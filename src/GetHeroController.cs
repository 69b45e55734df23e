/*
 * Shows the hero passed in ParamS each time the window opens, and shares that same hero on
 * request. OpenedUI and ClosedUI bracket each showing.
 */
using UnityEngine;

/// <summary>
/// The got-hero window, opened with the hero (ParamS): shows its name and face; Get closes it,
/// Share shares the hero.
/// </summary>
public class GetHeroController : GuiController
{
    public UILabel LabelHeroName;
    public UISprite SpriteHeroFace;
    public UIButton ButtonGet;
    public UIButton ButtonShare;

    void Awake()
    {
        // Handlers are added once in Awake, so repeated showings do not add them again.
        ButtonGet.onClick.Add(new EventDelegate(OnClickGet));
        ButtonShare.onClick.Add(new EventDelegate(OnClickShare));
    }

    public override void BeforeShow()
    {
        GameApp.GameGui.OpenedUI(gameObject);
        Hero hero = ParamS as Hero;
        // When ParamS is not a Hero, the label and sprite keep what an earlier showing set.
        if (hero != null)
        {
            MonsterExtendTemplate extend = hero.mMonsterTemplate.ExtendTemplate;
            // With no extend template, the name falls back to the hero type's enum name and the
            // face is cleared.
            LabelHeroName.text = extend != null ? Localization.Get(extend.NameKey) : hero.HeroType.ToString();
            SpriteHeroFace.spriteName = extend != null ? extend.Face : string.Empty;
        }
    }

    public override void BeforeHidden()
    {
        GameApp.GameGui.ClosedUI(gameObject);
    }

    void OnClickGet()
    {
        GameApp.GameGui.CloseUI(EUiPanel.GetHero);
    }

    void OnClickShare()
    {
        Hero hero = ParamS as Hero;
        if (hero != null)
        {
            // The shared name is the label text set in BeforeShow, and the hero goes as its type's
            // number written as text.
            GameApp.ActivitiesSystem.Share(EShareType.Hero, ((int)hero.HeroType).ToString(), null, LabelHeroName.text);
        }
    }
}
