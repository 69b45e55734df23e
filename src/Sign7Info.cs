using UnityEngine;

/// <summary>
/// One slot of the 7-day sign-in panel. ResourceType 16 marks a hero, whose template id is in
/// NumberOrHeroTID; otherwise it is a currency type and NumberOrHeroTID its amount.
/// </summary>
public class Sign7Info : MonoBehaviour
{
    public UISprite ResourcePic;
    public UISprite HeroPic;
    public UILocalize HeroName;
    public UILabel ResourceNumber;
    public UILocalize InfoKey;
    public GameObject SingStateObj;
    public GameObject AlreadyGet;

    public int ResourceType;
    public int NumberOrHeroTID;
}
