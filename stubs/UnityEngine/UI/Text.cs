// Stand-in for UnityEngine.UI's Text: a uGUI label keeping its text.
namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        [SerializeField] string m_Text = "";

        public Color color = Color.white;
        public int fontSize = 14;

        public virtual string text
        {
            get { return m_Text; }
            set { m_Text = value ?? ""; }
        }
    }
}
