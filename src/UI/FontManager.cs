using System.Collections.Generic;
using System.Drawing;
using System.Globalization;

namespace Intuit.Tax.Installers.Setup
{
    /// <summary>
    /// Hands out the fonts of the screens and dialogs, made once for each distinct request and shared.
    /// </summary>
    public sealed class FontManager
    {
        private static readonly FontManager s_instance = new FontManager();

        private readonly Dictionary<string, Font> m_fonts = new Dictionary<string, Font>();

        private FontManager()
        {
        }

        public static FontManager Instance
        {
            get { return s_instance; }
        }

        public Font GetUIFont(string familyName, float emSize, FontStyle style, GraphicsUnit unit, byte gdiCharSet)
        {
            string key = string.Format(CultureInfo.InvariantCulture, "{0}|{1}|{2}|{3}|{4}", familyName, emSize, style, unit, gdiCharSet);
            lock (m_fonts)
            {
                Font font;
                if (!m_fonts.TryGetValue(key, out font))
                {
                    font = new Font(familyName, emSize, style, unit, gdiCharSet);
                    m_fonts.Add(key, font);
                }
                return font;
            }
        }
    }
}
