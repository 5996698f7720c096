// Stand-in for the engine's own UI components the code reads and writes (UnityEngine.UI): Graphic and Text
// (colour, text) and the Shadow/Outline text effects (effect colour). Nothing is drawn; the values are kept.
// Serialized under the engine's field names (m_Color, m_Text, m_EffectColor).
namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        [SerializeField] protected Color m_Color = Color.white;

        public virtual Color color { get { return m_Color; } set { m_Color = value; } }
    }

    public class Text : Graphic
    {
        [SerializeField] protected string m_Text = "";

        public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
    }

    public class Shadow : MonoBehaviour
    {
        [SerializeField] Color m_EffectColor = new Color(0f, 0f, 0f, 0.5f);

        public Color effectColor { get { return m_EffectColor; } set { m_EffectColor = value; } }
    }

    public class Outline : Shadow { }
}
