/*
 * Shows a still image while hiding the shared background, totals elapsed game time, and after more
 * than 10000 ms clears every screen from ScreenManager, itself included.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework;
using TarotExplorer.Utils;

namespace TarotExplorer.Screens
{
    public class FullVersionScreen : IScreen
    {
        private Texture2D image;
        private double elapsedTime;

        public FullVersionScreen()
        {
            elapsedTime = 0;
        }

        #region IScreen Members

        public void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(image, Vector2.Zero, Color.White);
        }

        public void Update(GameTime gameTime)
        {
            ScreenManager.Background.Visible = false;
            // Milliseconds is only the 0-999 millisecond part of the elapsed TimeSpan, so a frame
            // of one second or longer adds less than its real length.
            elapsedTime += gameTime.ElapsedGameTime.Milliseconds;

            if (elapsedTime > 10000)
            {
                ScreenManager.RemoveAll();
            }
        }

        public void LoadContent(ContentManager content)
        {
            image = content.Load<Texture2D>("graphics/full_version_screen");
        }

        #endregion
    }
}
