/*
 * Runs a fixed-step frame counter on top of Unity's variable frame time and fires scheduled
 * callbacks against it. Update accumulates real time and advances the counter one step at a time,
 * and each step calls OnNewFrame, which reports progress to every pending LeFrameEvent and then
 * finishes those whose end frame was just reached. Every scheduling method ends in SetByFrame,
 * which files the event both in a table keyed by end frame and in a list of all pending events.
 */
using UnityEngine;
using System.Collections.Generic;

public class LeFrame : MonoBehaviour {

    private float _DeltaTime;
    /// <summary>
    /// Falls back to 0.025 s per step, forty steps per second, whenever the backing field is zero,
    /// as it is by default.
    /// </summary>
    private float DeltaTime {
        get {
            if (_DeltaTime == 0f) {
                _DeltaTime = 0.025f;
            }
            return _DeltaTime;
        }
    }


    private const int FrameCount = 40;

    private int CurrentFrame;
    private float TimeTotal;
    private bool AdjustFirstFrame;
    private bool pause;
    private Dictionary<int, List<LeFrameEvent>> CBFinish = new Dictionary<int, List<LeFrameEvent>>();
    private List<LeFrameEvent> CBFrame = new List<LeFrameEvent>();

    void Start() {
        this.Reset();
    }

    void Update() {
        if (pause) return;

        // The first update after Reset is skipped, so its deltaTime never enters TimeTotal.
        if (!AdjustFirstFrame) {
            AdjustFirstFrame = true;
            return;
        }

        TimeTotal += Time.deltaTime;
        // Advances at most one step per Update: with CurrentFrame 1 and TimeTotal 0.06, 0.06 −
        // 0.025 > 0.025 gives frame 2, and a longer stall is caught up over later updates.
        if (TimeTotal - CurrentFrame * DeltaTime > DeltaTime) {
            CurrentFrame ++;
            this.OnNewFrame();
        }

        // Stores the whole seconds elapsed in _printCount roughly once per second; the flag is set
        // true where it is declared.
        if (_printTime && TimeTotal - _printCount > 1f) {
            _printCount = (int)TimeTotal;
        }
    }

    /// <summary>
    /// Pending events keep their absolute end frames, so after a reset they fire when the counter
    /// climbs back to them.
    /// </summary>
    public void Reset() {
        CurrentFrame = 0;
        TimeTotal = 0f;
        AdjustFirstFrame = false;
    }

    public void Pause(bool pause) {
        this.pause = pause;
    }

    public int TimeToFrame(float time) {
        // Rounds to the nearest step: 0.26 s is 10.4 steps, plus 0.5 gives 10.9, truncated to
        // frame 10.
        return (int)(time / DeltaTime + .5f);
    }

    public bool SetByFrame(int frame, System.Action cb_finish, System.Action<float> cb_frame) {
        // An end frame at or before the current one is refused, which also keeps GetProgress from
        // dividing by zero or a negative span.
        if (frame <= CurrentFrame) return false;

        LeFrameEvent evt = new LeFrameEvent();
        evt.start_frame = CurrentFrame;
        evt.end_frame = frame;
        evt.on_finish = cb_finish;
        evt.on_update = cb_frame;

        if (CBFinish.ContainsKey(frame)) {
            CBFinish[frame].Add(evt);
        } else {
            CBFinish.Add(frame, new List<LeFrameEvent>());
            CBFinish[frame].Add(evt);
        }
        CBFrame.Add(evt);

        return true;
    }

    public void SetLateByFrame(int frame, System.Action cb_finish, System.Action<float> cb_frame) {
        this.SetByFrame(CurrentFrame + frame, cb_finish, cb_frame);
    }

    public int SetByTime(float time, System.Action cb_finish, System.Action<float> cb_frame) {
        int frame = this.TimeToFrame(time);
        // Zero means refused, since frame 0 can never be accepted.
        return this.SetByFrame(frame, cb_finish, cb_frame)? frame : 0;
    }

    public int SetLateByTime(float time, System.Action cb_finish, System.Action<float> cb_frame) {
        // Uses accumulated time rather than CurrentFrame, and returns the frame even when
        // SetByFrame refuses it; a duration that rounds to the current frame or earlier is then
        // never scheduled, so neither callback runs.
        int frame = this.TimeToFrame(TimeTotal + time);
        this.SetByFrame(frame, cb_finish, cb_frame);       
        return frame;
    }

    private void OnNewFrame() {  
        // Events finishing on this step still get one last update at progress 1 before on_finish.
        foreach (LeFrameEvent evt in this.CBFrame) {
            if (evt.on_update != null) {
                evt.on_update(evt.GetProgress(CurrentFrame));
            }
        }

        if (CBFinish.ContainsKey(CurrentFrame)) {
            // Finish callbacks may schedule new events; those need a later end frame, so they
            // never join the list being iterated here.
            foreach (LeFrameEvent evt in CBFinish[CurrentFrame]) {
                evt.on_finish();
                CBFrame.Remove(evt);
            }
            CBFinish.Remove(CurrentFrame);
        }
    }

    private bool _printTime = true;
    private int _printCount;
}

public class LeFrameEvent {
    public int start_frame;
    public int end_frame;
    public System.Action on_finish;
    public System.Action<float> on_update;

    public float GetProgress(int now_frame) {
        // Linear fraction of the span: start 40 and end 48 at frame 44 gives 0.5.
        return (now_frame - start_frame)/(float)(end_frame - start_frame);
    }
}
