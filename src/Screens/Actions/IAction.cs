/*
 * Contract for an action step that loads, draws and updates like a screen, exposes a parameterless
 * Continue event, and answers through AllowExit whether leaving is allowed.
 */
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
namespace TarotExplorer.Screens.Actions
{
    public delegate void ActionEvent();

    public interface IAction
    {
        void LoadContent(ContentManager content);

        void Draw(SpriteBatch spriteBatch);

        void Update(GameTime gameTime);

        event ActionEvent Continue;

        bool AllowExit();
    }
}
