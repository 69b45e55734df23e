/*
 * Holds which GM entries the server allows and keeps each entry's button in step with it. Setting
 * any of the five Enable properties records the flag and shows or hides the matching button at
 * once. The flags can therefore arrive in any order and each setter works alone. Reading a
 * property gives the last value set, or false before any.
 */
using UnityEngine;

/// <summary>
/// The GM panel inside the main menu: the server's switches show or hide its entries.
/// </summary>
public class GMController : MonoBehaviour
{
    public GameObject ButtonSam;
    public GameObject ButtonJim;
    public GameObject ButtonHeroSam;
    public GameObject ButtonWorldBoss;
    public GameObject ButtonGuild;

    private bool mSamChallengeEnable;
    private bool mJimChallengeEnable;
    private bool mHeroChallengeEnable;
    private bool mWorldBossEnable;
    private bool mGuildEnable;

    public bool SamChallengeEnable
    {
        get { return mSamChallengeEnable; }
        set { mSamChallengeEnable = value; Show(ButtonSam, value); }
    }

    public bool JimChallengeEnable
    {
        get { return mJimChallengeEnable; }
        set { mJimChallengeEnable = value; Show(ButtonJim, value); }
    }

    public bool HeroChallengeEnable
    {
        get { return mHeroChallengeEnable; }
        set { mHeroChallengeEnable = value; Show(ButtonHeroSam, value); }
    }

    public bool WorldBossEnable
    {
        get { return mWorldBossEnable; }
        set { mWorldBossEnable = value; Show(ButtonWorldBoss, value); }
    }

    public bool GuildEnable
    {
        get { return mGuildEnable; }
        set { mGuildEnable = value; Show(ButtonGuild, value); }
    }

    /// <summary>
    /// A button left unassigned is skipped, and its flag is still recorded.
    /// </summary>
    private static void Show(GameObject button, bool show)
    {
        if (button != null)
        {
            button.SetActive(show);
        }
    }
}
