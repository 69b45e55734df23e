/// <summary>
/// A game system that GameApp creates, initialises once, ticks every frame and quits at the end.
/// </summary>
public interface KernelSystem
{
    bool Init();

    void Update(float elapsed);

    void Quit();
}
