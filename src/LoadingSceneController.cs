using UnityEngine;

/// <summary>
/// The loading scene's root: closed when the loading screen has finished.
/// </summary>
public class LoadingSceneController : MonoBehaviour
{
    public void CloseScene()
    {
        gameObject.SetActive(false);
        Destroy(gameObject);
    }
}
