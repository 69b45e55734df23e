/*
 * Shows a frame-rate readout on screen and exposes the latest value through a static getter, so
 * other code can read it without holding an instance.
 */
using UnityEngine;

namespace ixteria
{
    public class TestFpsLog : MonoBehaviour
    {
        private static float m_FPS = 0;
        private float m_LastUpdateShowTime = 0;
        private int m_FrameUpdate = 0;
        private float m_UpdateShowDeltaTime = 1.0f;

        public bool show = true;

        private void Awake()
        {
            
        }

        void Start()
        {
            m_LastUpdateShowTime = Time.realtimeSinceStartup;
        }

        void Update()
        {
            m_FrameUpdate++;
            // Averages over at least one second: 62 frames in 1.02 seconds gives about 60.8, then
            // the counter and the window restart.
            if (Time.realtimeSinceStartup - m_LastUpdateShowTime >= m_UpdateShowDeltaTime)
            {
                m_FPS = m_FrameUpdate / (Time.realtimeSinceStartup - m_LastUpdateShowTime);
                m_FrameUpdate = 0;
                m_LastUpdateShowTime = Time.realtimeSinceStartup;
            }
        }

        void OnGUI()
        {
            if(!show)
                return;
            GUIStyle style = new GUIStyle
            {
                normal = {textColor = new Color(255, 0, 0)},
                fontSize = 80
            };
            // The label sits 400 pixels from the right edge and 160 from the bottom edge.
            GUI.Label(new Rect(Screen.width - 400, Screen.height - 160,100,100), "FPS: " + m_FPS, style);
        }


        public static float getFps()
        {
            return m_FPS;
        }
    }
}
