/*
 * Moves transforms by registering interpolation callbacks on LeFrame clocks. Move and ping-pong
 * tweens run on one shared LeFrame handed over through SetFrame, which must be called before them.
 * Stand bobbing gives each transform its own LeFrame, so it can be paused without stopping the
 * shared clock. LeTweenStand chains its legs through finish callbacks, each leg scheduling the
 * next, so the bobbing repeats until paused.
 */
using UnityEngine;
using System.Collections.Generic;

public class LeTween {

    private static LeTween _ins;
    /// <summary>
    /// Lazily creates one shared instance on first access.
    /// </summary>
    public static LeTween Ins {
        get {
            if (_ins == null) {
                _ins = new LeTween();
            }
            return _ins;
        }
    }

    private static LeFrame _frame;

    public static void SetFrame(LeFrame frame) {
        _frame = frame;
    }

    public static void Clear() {
        // Only forgets the stand records; callbacks already scheduled on LeFrame components keep
        // running.
        stands.Clear();
    }

    public static void MoveTo(Transform tf, Vector3 pos, float duration, System.Action on_finish) {
        LeTweenMove tween = new LeTweenMove(tf, pos);
        tween.To(_frame, duration, on_finish);
    }

    public static void MovePingPong(Transform tf, Vector3 pos, float duration_to, System.Action on_finish_to, float duration_back, System.Action on_finish_back) {
        LeTweenMove tween = new LeTweenMove(tf, pos);
        tween.PingPong(_frame, duration_to, on_finish_to, duration_back, on_finish_back);
    }

    /// <summary>
    /// Holds one LeTweenStand per transform, so a repeated Stand call reuses the existing one.
    /// </summary>
    private static Dictionary<Transform, LeTweenStand> stands = new Dictionary<Transform, LeTweenStand>();

    /// 走路上下颠
    public static void Stand(Transform tf, float duration, Vector3 range) {
        if (stands.ContainsKey(tf)) {
            // Returns the object to the position captured by the earlier call, so the new bobbing
            // is centred there rather than wherever the old one left it.
            stands[tf].RePosition();
            stands[tf].Stand(tf, duration, range);
        } else {
            LeTweenStand ls = new LeTweenStand();
            ls.Stand(tf, duration, range);
            stands.Add(tf, ls);
        }
    }

    public static void StandPause(Transform tf, bool pause) {
        // Transforms never given a stand are ignored.
        if (stands.ContainsKey(tf)) {
            stands[tf].Pause(pause);
        }
    }
}

public class LeTweenMove {

    private Transform tf;
    private Vector3 start_pos;
    private Vector3 end_pos;

    public LeTweenMove() {}
    public LeTweenMove(Transform tf, Vector3 end_pos) {
        this.tf = tf;
        // The start is captured at construction, not when the tween begins moving.
        this.start_pos = tf.position;
        this.end_pos = end_pos;
    }

    public void To(LeFrame frame, float duration, System.Action on_finish) {
        frame.SetLateByTime(duration, on_finish, (progress) => {
            // Linear interpolation: progress 0.5 puts the object halfway between start and end.
            tf.position = start_pos + (end_pos - start_pos)*progress;
        });
    }

    private float duration_to;
    private System.Action on_finish_to;
    private float duration_back;
    private System.Action on_finish_back;

    public void PingPong(LeFrame frame, float duration_to, System.Action on_finish_to, float duration_back, System.Action on_finish_back) {
        // The return leg is scheduled from the outbound finish callback, so it starts on the frame
        // the outbound leg ends, and before on_finish_to runs.
        frame.SetLateByTime(duration_to, () => {
            frame.SetLateByTime(duration_back, on_finish_back, (progress) => {
                tf.position = end_pos + (start_pos - end_pos)*progress;
            });
            on_finish_to();
        }, (progress) => {
            tf.position = start_pos + (end_pos - start_pos)*progress;
        });
    }

}

public class LeTweenStand {
    private Transform tf;
    private Vector3 start_pos;
    private float duration;
    private Vector3 range;
    private bool pause;

    private LeFrame frame;

    public void RePosition() {
        tf.position = start_pos;
    }

    public void Stand(Transform tf, float duration, Vector3 range) {
        // Uses the LeFrame on the bobbing object itself, adding one if absent or resetting an
        // existing one.
        frame = tf.GetComponent<LeFrame>();
        if (frame == null) {
            frame = tf.gameObject.AddComponent<LeFrame>();
        } else {
            frame.Reset();
        }

        this.tf = tf;
        this.start_pos = tf.position;
        this.duration = duration;
        this.range = range;

        // With duration 3 and range (0,0,1): 0.75 s up to start plus 1 on z, then 1.5 s down to
        // start minus 1 and 1.5 s back up, alternating from then on.
        OriginToTop();
    }

    private void OriginToTop() {
        frame.SetLateByTime(duration/4f, TopToEnd, (progress) => {
            if (!pause) {
                tf.position = start_pos + range*progress;
            }
        });
    }

    private void TopToEnd() {
        frame.SetLateByTime(duration/2f, EndToTop, (progress) => {
            if (!pause) {
                // Maps progress 0 to 1 onto offsets from plus range down to minus range; EndToTop
                // runs the same path upward.
                tf.position = start_pos + range - 2*range*progress;
            }
        });
    }

    private void EndToTop() {
        frame.SetLateByTime(duration/2f, TopToEnd, (progress) => {
            if (!pause) {
                tf.position = start_pos - range + 2*range*progress;
            }
        });
    }

    public void Pause(bool pause) {
        // Freezes the object's own LeFrame, which halts both the progress updates and the chain of
        // legs.
        frame.Pause(pause);
    }

}
