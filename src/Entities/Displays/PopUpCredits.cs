using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using TarotExplorer.Utils;

namespace TarotExplorer.Entities.Displays
{
    /// <summary>
    /// Pop-up with the credits, the base window with its own background image.
    /// </summary>
    public class PopUpCredits : PopUpWindow
    {
        public override void LoadContent(ContentManager content)
        {
            base.LoadContent(content);
            background = new Sprite(content.Load<Texture2D>("graphics/popup_credits"), new Point(493, 318));
        }
    }
}
