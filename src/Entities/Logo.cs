using System.Linq;
using TarotExplorer.Utils;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace TarotExplorer.Entities
{
    /// <summary>
    /// Class controlling the logo.
    /// </summary>
    public class Logo
    {
        #region private fields

        Sprite logo;
        Sprite logoStars;
        MotionAnimation logoAnimation;

        #endregion

        #region methods

        /// <summary>
        /// Delegates the drawing process of the logo to deeper classes.
        /// </summary>
        /// <param name="spriteBatch">Drawing batch.</param>
        public void Draw(SpriteBatch spriteBatch)
        {
            // The stars are drawn first so the logo sits on top of them.
            logoStars.Draw(spriteBatch, logoAnimation);
            logo.Draw(spriteBatch, new Point(110, 11));
        }

        /// <summary>
        /// Delegates the update process of the logo to deeper classes.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            logoAnimation.Update(gameTime);
        }

        /// <summary>
        /// Loads all the content needs for the logo.
        /// </summary>
        /// <param name="content">Content to load from.</param>
        public void LoadContent(Microsoft.Xna.Framework.Content.ContentManager content)
        {
            logo = new Sprite(content.Load<Texture2D>("graphics/logo_small"));
            logoStars = new Sprite(content.Load<Texture2D>("graphics/logo_small_stars"), new Point(69, 69));

            logoAnimation = new MotionAnimation();
            logoAnimation.Loop = true;
            // The stars rotate from 0 to 90 degrees over 5 seconds and then loop. The jump back to
            // 0 is assumed invisible because the star graphic repeats every 90 degrees.
            logoAnimation.Add(new MotionFrame(new Transformation(new Point(232, 104), 0.0f), 5000));
            // A zero-length final frame only supplies the end pose for interpolation out of the
            // previous frame.
            logoAnimation.Add(new MotionFrame(new Transformation(new Point(232, 104), 90.0f), 0));
            logoAnimation.Play();
        }

        #endregion

    }
}
