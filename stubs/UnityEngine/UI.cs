// Stand-in for Unity's uGUI namespace (UnityEngine.UI): the game imports it in a few files and looks up a Text
// component's string; the component only holds that string.
namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string m_Text = string.Empty;

        public virtual string text { get { return m_Text; } set { m_Text = value ?? string.Empty; } }
    }
}
