using TarotExplorer.Utils;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace TarotExplorer.Entities.Displays
{
    public class PopUpQuit : PopUpWindow
    {
        public PopUpQuit()
        {
        }

        public override void LoadContent(ContentManager content)
        {
            base.LoadContent(content);

            // Background is loaded after the base content, so it replaces whatever the base class
            // set; 493, 318 is the sprite's centre, which is drawn at the window's position.
            this.background = new Sprite(content.Load<Texture2D>("graphics/popup_really_quit"), new Point(493, 318));
        }

    }
}
