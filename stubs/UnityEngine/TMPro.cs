// Stand-in for TextMesh Pro (TMPro): TMP_Text and TextMeshProUGUI.
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : Graphic
    {
        string m_text = "";
        public virtual string text { get { return m_text; } set { m_text = value ?? ""; } }

        // "{0}" as TMP formats a number: no decimal places.
        public void SetText(string sourceText, float arg0) { text = sourceText.Replace("{0}", arg0.ToString("F0", CultureInfo.InvariantCulture)); }
    }

    public class TextMeshProUGUI : TMP_Text { }
}
