using UnityEngine;

/// <summary>
/// The sign-in panels' parts: the 7-day slots and the day-7 hero's model, the 30-day calendar's
/// row template in its table, the month-card rows, and the chat bar with its list, input and
/// channel toggle.
/// </summary>
public static partial class GameScene
{
    static partial void LayoutSignIn(GameObject panelRoot)
    {
        // 7-day: one slot a day; the countdown sits in its own box, which hides once all are claimed.
        DailyCheckIn7Controller sign7 = Panel<DailyCheckIn7Controller>(panelRoot, EUiPanel.DailyCheckIn7);
        sign7.Sign7InfoList = new System.Collections.Generic.List<Sign7Info>();
        for (int day = 1; day <= SignSystem.Sign7Days; day++)
        {
            sign7.Sign7InfoList.Add(Child(sign7.gameObject, "Day" + day).AddComponent<Sign7Info>());
        }
        sign7.TimeCountDown = Child(Child(sign7.gameObject, "Time"), "TimeCountDown").AddComponent<UILabel>();
        // The day-7 reward (GetContinuousSignInReward(7), the Duke) is shown by its model, which
        // plays its clips.
        GameObject hero = Resources.Load<GameObject>("Hero/Duke");
        if (hero.GetComponent<Animation>() == null)
        {
            hero.AddComponent<Animation>();
        }

        // 30-day: the row template stays hidden in the table its copies fill.
        DailyCheckInController sign30 = Panel<DailyCheckInController>(panelRoot, EUiPanel.DailyCheckIn);
        sign30.TableAward = Child(sign30.gameObject, "TableAward").AddComponent<UITable>();
        sign30.GuildRewardTemplate = Child(sign30.TableAward.gameObject, "DailyRewardInfo").AddComponent<DailyRewardInfo>();
        sign30.GuildRewardTemplate.gameObject.SetActive(false);

        // Month cards: one row a card of MonthCardTemplate (cards 1 and 2).
        MonthCardsController cards = Panel<MonthCardsController>(panelRoot, EUiPanel.MonthCards);
        for (int card = 1; card <= 2; card++)
        {
            GameObject row = Child(cards.gameObject, "Card" + card);
            cards.ButtonBuy.Add(Child(row, "ButtonBuy").AddComponent<UIButton>());
            cards.ButtonReceive.Add(Child(row, "ButtonReceive").AddComponent<UIButton>());
            cards.LabelLeftDay.Add(Child(row, "LabelLeftDay").AddComponent<UILabel>());
            cards.LabelNextTime.Add(Child(row, "LabelNextTime").AddComponent<UILabel>());
        }

        // The loading screen's logo is a sprite, named after the saved language.
        LoadingController loading = panelRoot.transform.parent.Find("Loading").GetComponent<LoadingController>();
        if (loading.ObjLogoChina == null)
        {
            loading.ObjLogoChina = Child(loading.gameObject, "LogoChina");
            loading.ObjLogoChina.AddComponent<UISprite>();
        }

        // Chat: the bar the guide shows from palace 2 holds the list, the input and its buttons.
        ChatController chat = Panel<ChatController>(panelRoot, EUiPanel.Chat);
        GameObject bar = Nested(chat.gameObject, "Anchor/Background/Bar");
        chat.TableMessage = Child(bar, "Table").AddComponent<UITable>();
        chat.IconModel = Child(chat.TableMessage.gameObject, "ChatIcon").AddComponent<ChatIcon>();
        chat.IconModel.ButtonMute = Child(chat.IconModel.gameObject, "ButtonMute").AddComponent<UIButton>();
        chat.IconModel.ButtonReplay = Child(chat.IconModel.gameObject, "ButtonReplay").AddComponent<UIButton>();
        chat.IconModel.gameObject.SetActive(false);
        chat.InputMessage = Child(bar, "Input").AddComponent<UIInput>();
        chat.ButtonSend = Child(bar, "ButtonSend").AddComponent<UIButton>();
        chat.ToggleGuild = Child(bar, "ToggleGuild").AddComponent<UIToggle>();
    }
}
