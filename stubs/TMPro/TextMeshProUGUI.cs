// Stand-in for the TextMesh Pro library (TMPro): a text component that keeps its text and colour.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public class TextMeshProUGUI : Graphic
    {
        [SerializeField] private string m_text = "";

        public string text
        {
            get { return m_text; }
            set { m_text = value; }
        }

        public void SetText(string sourceText)
        {
            m_text = sourceText;
        }
    }
}
