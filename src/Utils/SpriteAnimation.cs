using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace TarotExplorer.Utils
{
    /// <summary>
    /// Class that extends animation to support sprites.
    /// This way it contains just SpriteFrames
    /// </summary>
    public class SpriteAnimation : Animation
    {
        #region constructors

        public SpriteAnimation() : base() { }

        #endregion

        /// <summary>
        /// Adds a sprite frame to the sprite frame list
        /// </summary>
        /// <param name="frame"></param>
        public void Add(SpriteFrame frame)
        {
            // call the overridden base function as the animation class contains the list
            // and by doing so we make sure the list is not doubled.
            base.Add(frame);
        }

        #region draw


        /// <summary>
        /// Draws the current frame of the animation in 2d
        /// </summary>
        /// <param name="spriteBatch">SpriteBatch to draw to</param>
        /// <param name="position">Position to draw the animation at</param>
        public void Draw(SpriteBatch spriteBatch, Point position)
        {
            // CurrentFrame is never negative, so this check always passes.
            if (CurrentFrame > -1)
            {
                (GetFrame(CurrentFrame) as SpriteFrame).Draw(spriteBatch, position);
            }
        }
        #endregion
    }
}
