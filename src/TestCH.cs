/*
 * Test scene driver: finds three objects by name, adds a LeFrame to its own object as LeTween's
 * shared clock and starts a 3-second, 1-unit z bobbing. The button pauses that bobbing, moves the
 * object to the target in 0.2 s and back in 0.4 s, then resumes the bobbing 0.4 s later.
 */
using UnityEngine;

public class TestCH : MonoBehaviour {
	
    private GameObject attacker;
    private GameObject attacker1;
    private GameObject target;
    private LeFrame frame;
	// Use this for initialization
	void Start () {
        attacker = GameObject.Find("Attacker");
        attacker1 = GameObject.Find("Attacker1");
        target = GameObject.Find("Target");

        frame = this.gameObject.AddComponent<LeFrame>();
        LeTween.SetFrame(frame);
        LeTween.Stand(attacker.transform, 3f, new Vector3(0f, 0f, 1f));
    }
	
	// Update is called once per frame
	void Update () {
	}

    void OnGUI() {
        if (GUI.Button(new Rect(10f, 10f, 100f, 50f), "attack")) {
            // The bobbing runs on the object's own LeFrame, so pausing it leaves the shared clock
            // free to drive the move.
            LeTween.StandPause(attacker.transform, true);
            LeTween.MovePingPong(attacker.transform, target.transform.position, 0.2f, () => {}, 0.4f, () => {
                frame.SetLateByTime(0.4f, ()=>{
                    LeTween.StandPause(attacker.transform, false);
                }, null);
            });
        }
    }

    private static System.Action ajg;
}
