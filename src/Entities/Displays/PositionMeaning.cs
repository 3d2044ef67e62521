using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using TarotExplorer.Entities.Helpers;
using TarotExplorer.Utils;

namespace TarotExplorer.Entities.Displays
{
    /// <summary>
    /// Panel with the title and the text of the spread's current position.
    /// </summary>
    public class PositionMeaning
    {
        private SpreadInfo spread;
        private List<PositionMeaningInfo> positions;
        private Sprite background;
        private FontManager fontTitle;
        private FontManager fontText;

        /// <summary>
        /// Panel origin; the title and the text are placed relative to it.
        /// </summary>
        private Point pos = new Point(40, 520);
        private int width = 520;

        public PositionMeaning(SpreadInfo spread)
        {
            this.spread = spread;
        }

        /// <summary>
        /// Index of the spread's position shown, as in the order of its spots.
        /// </summary>
        public int CurrentPosition { get; set; }

        public void LoadContent(ContentManager content)
        {
            positions = LoaderManager.LoadPositionMeanings(spread.Name);
            background = new Sprite(content.Load<Texture2D>("graphics/position_meaning"));
            fontTitle = new FontManager(content.Load<SpriteFont>("fonts/position_meaning_title"));
            fontText = new FontManager(content.Load<SpriteFont>("fonts/position_meaning_text"));
        }

        /// <summary>
        /// Nothing in the panel moves; it changes only with CurrentPosition.
        /// </summary>
        public void Update(GameTime gameTime)
        {
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            PositionMeaningInfo position = positions[CurrentPosition];
            background.Draw(spriteBatch, pos);
            fontTitle.DrawStringAligned(position.Title, spriteBatch, FontManager.Align.Center, pos.X, pos.Y + 16, width, Color.White);
            fontText.DrawString(fontText.FormatString(position.Text, width - 40), spriteBatch,
                new Vector2(pos.X + 20, pos.Y + 56), new Color(204, 204, 255));
        }
    }
}
