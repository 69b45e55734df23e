using System.Collections;
using System.Collections.Generic;
using GarvaRel;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class FirstFilesTests
    {
        public FirstFilesTests()
        {
            EngineHost.Reset();
        }

        private class CountingPanel : GuiController
        {
            public readonly List<string> Calls = new List<string>();
            public override void BeforeShow() { Calls.Add("show"); }
            public override void PresentData(float elapsed) { Calls.Add("data " + elapsed.ToString("0.00")); }
            public override void BeforeHidden() { Calls.Add("hidden"); }
        }

        [Fact]
        public void PanelOpenedAndClosedGetsItsCallsWithTheRealElapsedTime()
        {
            GameObject go = new GameObject("Panel");
            go.SetActive(false);
            CountingPanel panel = go.AddComponent<CountingPanel>();

            panel.Open();
            EngineHost.Frames(3, 0.25f);
            panel.Close();

            Assert.Equal(new[] { "show", "data 0.00", "data 0.25", "data 0.25", "data 0.25", "hidden" }, panel.Calls);
            Assert.False(panel.IsOpen);
        }

        [Fact]
        public void PanelWithAnIntervalGetsTheTimeSinceItsLastData()
        {
            GameObject go = new GameObject("Panel");
            CountingPanel panel = go.AddComponent<CountingPanel>();
            panel.mUpdateTime = 1f;
            panel.Calls.Clear();

            EngineHost.Frames(6, 0.25f);

            Assert.Equal(new[] { "data 0.25", "data 1.00" }, panel.Calls);
        }

        [Fact]
        public void LeTweenMovesATransformOverFrames()
        {
            GameObject host = new GameObject("Frame");
            LeFrame frame = host.AddComponent<LeFrame>();
            LeTween.SetFrame(frame);
            GameObject mover = new GameObject("Mover");
            bool finished = false;
            EngineHost.Frame(0.01f);

            LeTween.MoveTo(mover.transform, new Vector3(4f, 0f, 0f), 0.1f, () => finished = true);
            EngineHost.Frames(3, 0.03f);
            float halfway = mover.transform.position.x;
            EngineHost.Frames(10, 0.03f);

            Assert.InRange(halfway, 0.5f, 3.5f);
            Assert.True(finished);
            Assert.Equal(4f, mover.transform.position.x, 3);
        }

        [Fact]
        public void LeFrameRunsACallAtItsFrameAndRefusesAPastOne()
        {
            LeFrame frame = new GameObject("Frame").AddComponent<LeFrame>();
            int firedAt = -1;
            int step = 0;
            EngineHost.Frame(0.026f);

            Assert.True(frame.SetByFrame(3, () => firedAt = step, null));
            for (step = 1; step <= 5; step++)
            {
                EngineHost.Frame(0.026f);
            }

            Assert.Equal(3, firedAt);
            Assert.False(frame.SetByFrame(2, () => { }, null));
        }

        [Fact]
        public void MiniJsonExtensionsRoundTripATable()
        {
            Hashtable table = new Hashtable { { "name", "Town" }, { "level", 3 }, { "tags", new ArrayList { "a", "b" } } };

            Hashtable back = table.toJson().hashtableFromJson();

            Assert.Equal("Town", back["name"]);
            Assert.Equal(3.0, back["level"]);
            Assert.Equal(new ArrayList { "a", "b" }, back["tags"]);
            Assert.Null("[1,2]".hashtableFromJson());
            Assert.Equal(2, "[1,2]".arrayListFromJson().Count);
        }

        [Fact]
        public void SkillSetsItsSliderFromTheTimeLeft()
        {
            Skill skill = null;
            EngineHost.LoadScene(() =>
            {
                skill = new GameObject("Skill").AddComponent<Skill>();
                skill.max_time = 10f;
            });

            EngineHost.Frames(4, 0.5f);

            Assert.Equal(0.8f, skill.slider.value, 3);
        }
    }
}
