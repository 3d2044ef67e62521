/*
 * Exit-reading popup that keeps all of PopUpWindow's behavior and only loads its own background
 * texture after the base content is loaded.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace TarotExplorer.Entities.Displays
{
    public class PopUpExitReading : PopUpWindow
    {
        public PopUpExitReading()
            : base()
        {
        }

        public override void LoadContent(ContentManager content)
        {
            base.LoadContent(content);
            background = new Utils.Sprite(content.Load<Texture2D>("graphics/popup_exit_reading"), new Point(493, 318));
        }
    }
}
