using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace TarotExplorer.Utils
{
    /// <summary>
    /// Draws, measures and wraps text in one sprite font.
    /// </summary>
    public class FontManager
    {
        private SpriteFont font;

        public enum Align
        {
            Center
        }

        public FontManager(SpriteFont font)
        {
            this.font = font;
        }

        public Vector2 MeasureString(string text)
        {
            return font.MeasureString(text);
        }

        public void DrawString(string text, SpriteBatch spriteBatch, Vector2 position, Color color)
        {
            spriteBatch.DrawString(font, text, position, color);
        }

        /// <summary>
        /// Centre is the one alignment: the text is centred in the span from x over width.
        /// </summary>
        public void DrawStringAligned(string text, SpriteBatch spriteBatch, Align align, int x, int y, int width, Color color)
        {
            DrawString(text, spriteBatch, new Vector2((int)(x + (width - MeasureString(text).X) / 2), y), color);
        }

        public void DrawStringCenteredInRect(string text, SpriteBatch spriteBatch, Rectangle rectangle, Color color)
        {
            Vector2 size = MeasureString(text);
            DrawString(text, spriteBatch, new Vector2((int)(rectangle.X + (rectangle.Width - size.X) / 2),
                (int)(rectangle.Y + (rectangle.Height - size.Y) / 2)), color);
        }

        /// <summary>
        /// Breaks the text between words into lines no wider than width; a single word wider than
        /// that keeps a line of its own.
        /// </summary>
        public string FormatString(string text, int width)
        {
            StringBuilder result = new StringBuilder();
            foreach (string paragraph in text.Split('\n'))
            {
                string line = "";
                foreach (string word in paragraph.Split(' '))
                {
                    string candidate = line.Length == 0 ? word : line + " " + word;
                    if (line.Length > 0 && MeasureString(candidate).X > width)
                    {
                        result.Append(line).Append('\n');
                        line = word;
                    }
                    else
                    {
                        line = candidate;
                    }
                }
                result.Append(line).Append('\n');
            }
            return result.ToString(0, result.Length - 1);
        }
    }
}
