/*
 * Lays out coloured text runs, possibly in different fonts, on one line. The line is centred
 * horizontally in a fixed rectangle and each run is centred vertically in it.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace TarotExplorer.Utils
{
    public class RichText
    {
        private Rectangle rectangle;
        private List<TextInfo> texts;
        private float width;

        public RichText(Rectangle rectangle)
        {
            this.width = 0;
            this.rectangle = rectangle;
            this.texts = new List<TextInfo>();
        }

        public void AddText(FontManager font, string text, Color color)
        {
            texts.Add(new TextInfo(font, text, color));
            // Keeps a running total width so Draw can centre the whole line before placing any
            // run.
            width += font.MeasureString(text).X;
        }

        public void ClearText()
        {
            texts.Clear();
            width = 0;
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            // A 300-wide line in a rectangle at X 100 and width 400 starts at 100 + (400 - 300) /
            // 2 = 150; positions are cast to whole pixels.
            float posx = rectangle.X + (rectangle.Width - width) / 2;
            foreach (TextInfo textInfo in texts)
            {
                Vector2 size = textInfo.Font.MeasureString(textInfo.Text);
                textInfo.Font.DrawString(textInfo.Text, spriteBatch, new Vector2((int)posx, (int)(rectangle.Y + (rectangle.Height - size.Y) / 2)), textInfo.Color);
                posx += size.X;
            }
        }
    }
}
