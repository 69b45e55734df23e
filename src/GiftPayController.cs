/// <summary>
/// The promotional package's window (ActivitiesSystem.mPayPackageTemplate): its name, a buy button
/// that buys it through the game's pay path, and a close button; WelfareManager closes it once paid.
/// </summary>
public class GiftPayController : GuiController
{
    public UILabel LabelName;
    public UIButton ButtonBuy;
    public UIButton ButtonClose;

    void Start()
    {
        ButtonBuy.onClick.Add(new EventDelegate(OnClickBuy));
        ButtonClose.onClick.Add(new EventDelegate(OnClickClose));
    }

    public override void BeforeShow()
    {
        GameApp.GameGui.OpenedUI(gameObject);
        PayTemplate template = GameApp.ActivitiesSystem.mPayPackageTemplate;
        LabelName.text = template != null ? Localization.Get(template.Name) : string.Empty;
    }

    public override void BeforeHidden()
    {
        GameApp.GameGui.ClosedUI(gameObject);
    }

    public override bool ReturnBack()
    {
        OnClickClose();
        return true;
    }

    private void OnClickBuy()
    {
        if (GameApp.ActivitiesSystem.mPayPackageTemplate != null)
        {
            GameApp.Pay.CreatePayOrder(GameApp.ActivitiesSystem.mPayPackageTemplate.TemplateID);
        }
    }

    private void OnClickClose()
    {
        GameApp.GameGui.CloseUI(EUiPanel.GiftPay);
    }
}
