/*
 * Contract for every screen on ScreenManager's stack: LoadContent runs once when the screen is
 * added, then Update and Draw run each frame while it is the top screen.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace TarotExplorer.Screens
{
    public interface IScreen
    {
        void Draw(SpriteBatch spriteBatch);

        void Update(GameTime gameTime);

        void LoadContent(ContentManager content);
    }
}
