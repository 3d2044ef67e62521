/*
 * A run of text together with the font and colour it is drawn in.
 */
using System;

using Microsoft.Xna.Framework.Graphics;

namespace TarotExplorer.Utils
{
    public class TextInfo
    {
        public TextInfo(FontManager font, string text, Color color)
        {
            Font = font;
            Text = text;
            Color = color;
        }

        public FontManager Font { get; set; }

        public String Text { get; set; }

        public Color Color { get; set; }
    }
}
