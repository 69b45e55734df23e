/// <summary>
/// Steps of the loading screen, in order; the loading label shows the step's name as its key.
/// </summary>
public enum ELodingState
{
    Createconnection,
    CheckVersion,
    LoadResources,
    CheckAccount,
    Finished,
}
