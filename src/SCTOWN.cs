/// <summary>
/// A town as the server describes it (the town.Town message), under the name the battle code
/// uses for a town's data.
/// </summary>
public class SCTOWN : SprotoType.town.Town
{
}
