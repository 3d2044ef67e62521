/*
 * Draws the information panel for one drawn card: a background, a rich-text line with the card
 * name and, once ShowCard has run, the card image with a shadow and a pulsing glow. LoadContent
 * must run first, because it keeps the ContentManager and builds the sprites, fonts and text box
 * that Draw and ShowCard use. ShowCard loads the card texture by index, restarts the glow and
 * rewrites the name line, and Update advances the glow each frame.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

using TarotExplorer.Utils;
using TarotExplorer.Utils.Inputs;

using TarotExplorer.Entities.Cameras;
using TarotExplorer.Entities.Helpers;

namespace TarotExplorer.Entities.Displays
{
    public class CardInformation
    {
        private Sprite background = null;

        private FontManager fontCardInformation = null;
        private FontManager fontCardInformationItalic = null;
        private RichText text = null;

        private ContentManager content;

        private Sprite card = null;
        private CardInfo cardInfo;
        private Sprite shadow = null;
        private Sprite glow = null;

        private MotionAnimation animationGlow = null;

        /// <summary>
        /// Top-left of the panel; every other position in this class is an offset from it.
        /// </summary>
        private Point pos = new Point(135, 165 + 19); 

        public CardInformation()
        {
            card = null;
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            //draw info zone
            background.Draw(spriteBatch, pos);
            text.Draw(spriteBatch);

            // Until ShowCard runs, card is null and only the empty panel and text are drawn.
            if (card != null)
            {
                shadow.Draw(spriteBatch, new Point(pos.X + 160, pos.Y + 23));
                glow.Draw(spriteBatch, animationGlow);

                 // The card is drawn at the same point the glow animates around, rotated by 180
                 // when the card is inverted, at 0.62 scale.
                 card.Draw(
                     spriteBatch, 
                     new Point(pos.X + 233, pos.Y + 136), 
                     cardInfo.IsInverted ? 180f : 0, 
                     0.62f);
            }
        }

        public void ShowCard(CardInfo info)
        {

            CreateGlowAnimation();

            TextHelper.SetCardName(text, info.Name, fontCardInformation, fontCardInformationItalic, Color.White);

            // Card textures are named from 1 while Index counts from 0, so Index 0 loads
            // graphics/cards/1.
            this.card = new Sprite(content.Load<Texture2D>("graphics/cards/" + (info.Index + 1)), new Point(94, 159));

            // The suffix is added after SetCardName has written the name, so it follows the name
            // on the same line.
            if (info.IsInverted)
            {
                text.AddText(fontCardInformationItalic, " (inverted)", new Color(154, 154, 205));
            }

            cardInfo = info;
        }

        private void CreateGlowAnimation()
        {
            // This is the same point the card is drawn at, so the glow scales around the card.
            Point center = new Point(pos.X + 233, pos.Y + 136);

            animationGlow = new MotionAnimation();

            // Four keyframes at scales 0.9, 1.05, 1.05 and 0.9 with durations 500, 100, 500 and 0,
            // so the glow swells, holds and shrinks back.
            animationGlow.Add(
                            new MotionFrame(
                                new Transformation(
                                    //position
                                    center,
                                    //rotation
                                    0,
                                    //scale
                                    0.9f),
                                500
                        ));
            animationGlow.Add(
                new MotionFrame(
                    new Transformation(
                        //position
                        center,
                        //rotation
                        0,
                        //scale
                        1.05f),
                    100
            ));
            animationGlow.Add(
                new MotionFrame(
                    new Transformation(
                        //position
                        center,
                        //rotation
                        0,
                        //scale
                        1.05f),
                    500
            ));
            animationGlow.Add(
                new MotionFrame(
                    new Transformation(
                        //position
                        center,
                        //rotation
                        0,
                        //scale
                        0.9f),
                    0
            ));

            // With Loop off, the pulse plays once per ShowCard, and each call builds a fresh
            // animation that starts it over.
            animationGlow.Loop = false;
            animationGlow.Play();


        }

        public void Update(GameTime gameTime)
        {
            //update popup animation
            if (animationGlow != null)
            {
                // The animation is null until the first ShowCard, so updates before then do
                // nothing.
                animationGlow.Update(gameTime);
            }
        }

        public void LoadContent(ContentManager content)
        {

            this.content = content;

            this.background = new Sprite(content.Load<Texture2D>("graphics/drawing_information"));

            this.fontCardInformation = new FontManager(content.Load<SpriteFont>("fonts/drawing_card_name"));
            this.fontCardInformationItalic = new FontManager(content.Load<SpriteFont>("fonts/drawing_card_name_italic"));

            // A text box 308 by 33 in size, placed 80, 268 from the panel origin, below the card.
            this.text = new RichText(new Rectangle(pos.X + 80, pos.Y + 268, 308, 33));

            this.shadow = new Sprite(content.Load<Texture2D>("graphics/drawing_information_card_shadow"));
            this.glow = new Sprite(content.Load<Texture2D>("graphics/drawing_information_glow"), new Point(73, 113));
        }

    }
}
