using UnityEngine;

/// <summary>
/// One unit icon of a battle report: face, level, how many fought and how many were lost.
/// A loss of -1 (magic, items) hides the loss label; items show their background.
/// </summary>
public class MailArmyIcon : MonoBehaviour
{
    public UISprite SpriteIcon;
    public UISprite SpriteBG;
    public UILabel LabelNumber;
    public UILabel LabelLose;
    public UILabel LabelLevel;

    public void InitInfo(string face, string fightNumber, int loseNumber, int level, ConsumablesTemplate consumables, UIAtlas atlas)
    {
        if (atlas != null)
        {
            SpriteIcon.atlas = atlas;
        }
        SpriteIcon.spriteName = face;
        LabelNumber.text = "x" + fightNumber;

        LabelLose.gameObject.SetActive(loseNumber >= 0);
        if (loseNumber >= 0)
        {
            LabelLose.text = "-" + loseNumber;
        }

        LabelLevel.gameObject.SetActive(level > 0);
        LabelLevel.text = level.ToString();

        SpriteBG.gameObject.SetActive(consumables != null);
        if (consumables != null)
        {
            SpriteBG.spriteName = consumables.BGName;
        }
    }
}
