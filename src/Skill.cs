using UnityEngine;

/// <summary>
/// Countdown bar that drains from full to empty over max_time seconds.
/// </summary>
public class Skill : MonoBehaviour {

    public UISlider slider;
    public float max_time;

	// Use this for initialization
	void Start () {
        now_time = max_time;
	}
    private float now_time;
    // Update is called once per frame
    void Update()
    {
        now_time -= Time.deltaTime;
        // Fraction of time left, e.g. max_time 10 after 2.5 s gives 0.75; max_time must be
        // non-zero.
        slider.value = now_time/max_time;
    }
}
