/*
 * On Awake, shows kakaoIntro if assigned, only when CommonSettings.IsKakaoChannel is true.
 */
using UnityEngine;

public class IntroController : MonoBehaviour {
    public GameObject kakaoIntro;
    void Awake() {
        if(null!= kakaoIntro)
            kakaoIntro.SetActive(CommonSettings.IsKakaoChannel);
    }
}
