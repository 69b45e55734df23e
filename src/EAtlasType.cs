/// <summary>
/// The sprite atlases by number, for data that names an atlas by its number. Each name is the
/// one GameGui.GetAtlas matches; 12 is the hero atlas.
/// </summary>
public enum EAtlasType
{
    NGUI = 0,
    NGUI2 = 1,
    NGUI3 = 2,
    NGUIFacility = 3,
    NGUIBig = 4,
    NGUIBig2 = 5,
    NGUIBig3 = 6,
    NGUIBig4 = 7,
    SkillIcon = 8,
    NGUIGuild = 9,
    Googleplay = 10,
    GoogleplayGray = 11,
    Hero = 12,
    HeroGray = 13,
    NGUIGray = 14,
    NGUI2Gray = 15,
    NGUI3Gray = 16,
    NGUIFacilityGray = 17,
    NGUIBigGray = 18,
    NGUIBig2Gray = 19,
    NGUIBig3Gray = 20,
    SkillIconGray = 21,
}
