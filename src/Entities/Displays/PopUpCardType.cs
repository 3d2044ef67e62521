using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using TarotExplorer.Utils;

namespace TarotExplorer.Entities.Displays
{
    /// <summary>
    /// Pop-up that tells about a type of card: the major arcana or one of the four suits.
    /// </summary>
    public class PopUpCardType : PopUpWindow
    {
        /// <summary>
        /// One background for each card type, indexed by the CardInfo.CardType value.
        /// </summary>
        private Sprite[] backgrounds;

        /// <summary>
        /// Must be called before Show, since no background is chosen until then.
        /// </summary>
        public void SetTypeToShow(int type)
        {
            background = backgrounds[type];
        }

        public override void LoadContent(ContentManager content)
        {
            base.LoadContent(content);
            backgrounds = new Sprite[5];
            backgrounds[(int)CardInfo.CardType.Cups] = new Sprite(content.Load<Texture2D>("graphics/popup_card_type_cups"), new Point(493, 318));
            backgrounds[(int)CardInfo.CardType.Pentacles] = new Sprite(content.Load<Texture2D>("graphics/popup_card_type_pentacles"), new Point(493, 318));
            backgrounds[(int)CardInfo.CardType.Swords] = new Sprite(content.Load<Texture2D>("graphics/popup_card_type_swords"), new Point(493, 318));
            backgrounds[(int)CardInfo.CardType.Wands] = new Sprite(content.Load<Texture2D>("graphics/popup_card_type_wands"), new Point(493, 318));
            backgrounds[(int)CardInfo.CardType.MajorArcana] = new Sprite(content.Load<Texture2D>("graphics/popup_card_type_major_arcana"), new Point(493, 318));
        }
    }
}
