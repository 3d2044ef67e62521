/*
 * Pairs a Sprite with the number of milliseconds it is shown, as an IFrame, and draws that sprite
 * at a given point.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace TarotExplorer.Utils
{
    public class SpriteFrame : IFrame
    {
        public Sprite Sprite { get; set; }

        public int Milliseconds { get; set; }

        public SpriteFrame(Sprite sprite, int milliseconds)
        {
            this.Sprite = sprite;
            this.Milliseconds = milliseconds;
        }

        public void Draw(SpriteBatch spriteBatch, Point position)
        {
            this.Sprite.Draw(spriteBatch, position);
        }

    }
}
