/*
 * Provides a scrollable text box. AddText wraps each string to the box width and adds its measured
 * height to a running total that bounds scrolling. Draw renders every text into an off-screen
 * target of the box's size, shifted up by the scroll position, then draws that texture at the
 * box's position. Draw expects an open SpriteBatch, ends it to switch targets, and returns with a
 * new batch open for the caller to end.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace TarotExplorer.Utils
{
    public class TextArea
    {
        private Rectangle rectangle;
        private RenderTarget2D renderTarget;
        private Texture2D texture;
        private List<TextInfo> texts;
        private GraphicsDevice device;
        private int scrollerPosition;
        private int totalHeight;

        public int ScrollerPosition
        {
            get { return scrollerPosition; }
            set
            {
                // Out-of-range values are clamped to the range 0 to MaxScroller.
                scrollerPosition = value;
                if (scrollerPosition < 0)
                {
                    scrollerPosition = 0;
                }
                if (scrollerPosition > MaxScroller)
                {
                    scrollerPosition = MaxScroller;
                }
            }
        }

        public int MaxScroller
        {
            get
            {
                // With a 300-pixel box and 450 pixels of text, the limit is 160, which includes 10
                // pixels of slack; it is 0 when the text fits.
                if (totalHeight - rectangle.Height > 0)
                {
                    return totalHeight - rectangle.Height + 10;
                }
                return 0;
            }
        }

        public TextArea(Rectangle rectangle, GraphicsDevice device)
        {
            this.scrollerPosition = 0;
            this.device = device;
            this.device.ScissorRectangle = rectangle;
            this.rectangle = rectangle;
            this.texts = new List<TextInfo>();
            // PreserveContents keeps the target's pixels after it is switched away from, until
            // GetTexture reads them.
            renderTarget = new RenderTarget2D(device,
                rectangle.Width,
                rectangle.Height, 1,
                device.PresentationParameters.BackBufferFormat,
                device.PresentationParameters.MultiSampleType,
                device.PresentationParameters.MultiSampleQuality,
                RenderTargetUsage.PreserveContents);
        }

        public void AddText(FontManager font, string text, Color color)
        {
            text = font.FormatString(text, rectangle.Width);
            texts.Add(new TextInfo(font, text, color));
            totalHeight += (int)font.MeasureString(text).Y;
        }

        public void ClearText()
        {
            this.texts.Clear();
            totalHeight = 0;
            scrollerPosition = 0;
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            RenderTarget oldTarget = device.GetRenderTarget(0);
            spriteBatch.End();
            device.SetRenderTarget(0, renderTarget);
            device.Clear(Color.TransparentBlack);
            spriteBatch.Begin(SpriteBlendMode.AlphaBlend);
            // Text above the scroll position starts at a negative y, so it falls outside the
            // target and is clipped.
            int y = -ScrollerPosition;
            foreach (TextInfo text in texts)
            {
                int height = (int)text.Font.MeasureString(text.Text).Y;
                text.Font.DrawString(text.Text, spriteBatch,
                    new Vector2(0, y), text.Color);
                y += height;
            }
            spriteBatch.End();
            // The previous target is restored before the texture is read and drawn.
            device.SetRenderTarget(0, oldTarget as RenderTarget2D);
            texture = renderTarget.GetTexture();
            spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred,
                SaveStateMode.SaveState);
            spriteBatch.Draw(texture, new Vector2(rectangle.X, rectangle.Y), Color.White);
        }
    }
}
