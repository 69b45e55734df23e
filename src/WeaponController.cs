/// <summary>
/// The troop tech panel; SetTechInfo fills a tech's description for any panel that shows one.
/// </summary>
public class WeaponController : GuiController
{
    /// <summary>
    /// Shows the tech's description: the localization key is the tech's name key plus "_Info".
    /// </summary>
    public static void SetTechInfo(UILocalize localize, TechTemplate tech)
    {
        if (localize == null || tech == null)
        {
            return;
        }
        localize.SetKey(tech.NameKey + "_Info", tech.Level);
    }
}
