/*
 * A pop-up window that adds only a background sprite to its base: the texture is loaded after the
 * base class loads its own content, and it is placed at a fixed screen point.
 */
using TarotExplorer.Utils;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace TarotExplorer.Entities.Displays
{
    public class PopUpAdditionalControls : PopUpWindow
    {
        public PopUpAdditionalControls()
            : base()
        {
            
        }

        public override void LoadContent(ContentManager content)
        {
            base.LoadContent(content);
            background = new Sprite(content.Load<Texture2D>("graphics/popup_additional_controls"), 
                new Point(491, 316));
        }
    }
}
