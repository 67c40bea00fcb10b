// Stand-in for TextMesh Pro (TMPro): TMP_Text and TextMeshProUGUI.
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : Graphic
    {
        string m_text = "";
        public virtual string text { get { return m_text; } set { m_text = value ?? ""; } }

        // "{0}" or "{0:p}" (p decimal places) as TMP formats numbers.
        public void SetText(string sourceText, float arg0)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < sourceText.Length; i++)
            {
                int close = sourceText[i] == '{' ? sourceText.IndexOf('}', i) : -1;
                string[] spec = close > i ? sourceText.Substring(i + 1, close - i - 1).Split(':') : null;
                if (spec != null && spec[0] == "0")
                {
                    int prec = spec.Length > 1 && int.TryParse(spec[1], out int p) ? p : 0;
                    sb.Append(arg0.ToString("F" + prec, CultureInfo.InvariantCulture));
                    i = close;
                }
                else sb.Append(sourceText[i]);
            }
            text = sb.ToString();
        }
    }

    public class TextMeshProUGUI : TMP_Text { }
}
