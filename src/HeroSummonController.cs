using UnityEngine;

/// <summary>
/// The hero summon window: the three summons with the keys held of each kind ("SummonKey_1..3" of
/// its attributes); a summon opens the summon screen, whose key button spends one key of that kind
/// for a hero; the rewards show the hero that came, and their Get opens the got-hero window.
/// </summary>
public class HeroSummonController : GuiController
{
    public UIButton[] ButtonSummons;
    public UILabel[] LabelKeys;
    public UIButton ButtonClose;
    public GameObject SummonWindow;
    public UIButton ButtonKey;
    public UILabel LabelKey;
    public UIButton ButtonBack;
    public GameObject Rewards;
    public UIButton ButtonGet;
    public UILabel LabelHeroName;
    public UISprite SpriteHeroFace;

    private ECurrencyType mKeyType = ECurrencyType.SummonKey_1;
    private Hero mHero;

    void Awake()
    {
        for (int i = 0; i < ButtonSummons.Length; i++)
        {
            ECurrencyType keyType = ECurrencyType.SummonKey_1 + i;
            ButtonSummons[i].onClick.Add(new EventDelegate(() => OnClickSummon(keyType)));
        }
        ButtonClose.onClick.Add(new EventDelegate(OnClickClose));
        ButtonKey.onClick.Add(new EventDelegate(OnClickKey));
        ButtonBack.onClick.Add(new EventDelegate(OnClickBack));
        ButtonGet.onClick.Add(new EventDelegate(OnClickGet));
    }

    public override void BeforeShow()
    {
        GameApp.GameGui.OpenedUI(gameObject);
        for (int i = 0; i < LabelKeys.Length; i++)
        {
            string key = (ECurrencyType.SummonKey_1 + i).ToString();
            LabelKeys[i].text = Attribute != null && Attribute[key] != null ? Attribute[key].ToString() : "0";
        }
        SummonWindow.SetActive(false);
        Rewards.SetActive(false);
    }

    public override void BeforeHidden()
    {
        GameApp.GameGui.ClosedUI(gameObject);
    }

    // A summon: the screen of its kind, with the keys held.
    void OnClickSummon(ECurrencyType keyType)
    {
        mKeyType = keyType;
        Rewards.SetActive(false);
        SummonWindow.SetActive(true);
        ShowKeys();
    }

    void ShowKeys()
    {
        int held = GameApp.ItemSystem.GetResource(mKeyType);
        LabelKey.text = held.ToString();
        LabelKeys[mKeyType - ECurrencyType.SummonKey_1].text = held.ToString();
    }

    // One key for a hero; with no key of the kind, nothing is spent or asked.
    void OnClickKey()
    {
        if (GameApp.HeroSystem.Summon(mKeyType))
        {
            ShowKeys();
        }
    }

    /// <summary>
    /// The hero a summon gave, shown in the rewards.
    /// </summary>
    public void ShowHero(Hero hero)
    {
        mHero = hero;
        MonsterExtendTemplate extend = hero.mMonsterTemplate.ExtendTemplate;
        LabelHeroName.text = extend != null ? Localization.Get(extend.NameKey) : hero.HeroType.ToString();
        SpriteHeroFace.spriteName = extend != null ? extend.Face : string.Empty;
        Rewards.SetActive(true);
        ShowKeys();
    }

    void OnClickGet()
    {
        Rewards.SetActive(false);
        if (mHero != null)
        {
            GameApp.GameGui.OpenUI(EUiPanel.GetHero, null, mHero);
        }
    }

    void OnClickBack()
    {
        Rewards.SetActive(false);
        SummonWindow.SetActive(false);
    }

    void OnClickClose()
    {
        GameApp.GameGui.CloseUI(EUiPanel.HeroSummon);
    }
}
