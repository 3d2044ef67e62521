/*
 * Pop-up that shows a drawn card with its name, plus a title and meaning in a scrollable text
 * area, behind a pulsing glow. LoadContent must run before Show, Update or Draw: it creates the
 * sprites, fonts and text boxes and keeps the ContentManager that Show needs to load each card
 * image. Show fills the text, loads the card picture, resets scrolling and starts the base opening
 * animation. While that animation plays only the darkening layer, the blurred background and the
 * title appear. Once it ends, Update switches to the sharp background and handles scrolling, and
 * Draw adds the text, glow, card and scroll arrows.
 */
using System;
using TarotExplorer.Utils;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using TarotExplorer.Utils.Sound;
using TarotExplorer.Screens;
using Microsoft.Xna.Framework.Input;
using TarotExplorer.Utils.Inputs;
using TarotExplorer.Entities.Helpers;

namespace TarotExplorer.Entities.Displays
{
    public class PopUpDropCard : PopUpWindow
    {
        private Sprite backgroundNormal;
        private Sprite backgroundBlur;
        /// <summary>
        /// Kept from LoadContent so Show can load a card texture on each call.
        /// </summary>
        private Microsoft.Xna.Framework.Content.ContentManager content;
        private Sprite card;
        private Sprite glow;
        private MotionAnimation glowAnimation;

        private Sprite title;

        /// <summary>
        /// Base offset for the name box, text area, card, arrows and glow; set to (147,181) in
        /// LoadContent.
        /// </summary>
        private Point pos;

        private FontManager fontInformationTitle;
        private FontManager fontInformationMeaning;
        private TextArea textAreaInformation;
        private Color color;

        private RichText text;
        private FontManager fontCardInformation;
        private FontManager fontCardInformationItalic;
        /// <summary>
        /// Milliseconds gathered since the last scroll step, used to throttle scrolling.
        /// </summary>
        private double elapsedTime;
        private Sprite arrowUp;
        private Sprite arrowDown;

        #region constructors

        public PopUpDropCard()
        {
            card = null;
            this.IsShowing = false;
            this.elapsedTime = 0;
            color = new Color(102, 51, 0);
        }

        #endregion

        #region public methods

        public override void Draw(SpriteBatch spriteBatch)
        {
            base.Draw(spriteBatch);
           if (IsShowing)
           {
                // Drawn at a fixed point even while animating, unlike the content below.
                title.Draw(spriteBatch, new Point(436, 84));

                // Text, glow, card and arrows are hidden during the open and close animations.
                if (!IsAnimating)
                {
                    text.Draw(spriteBatch);
                    textAreaInformation.Draw(spriteBatch);

                    glow.Draw(spriteBatch, glowAnimation);
                    // With pos (147,181) the card lands at (563,261).
                    card.Draw(spriteBatch, new Point(pos.X + 416, pos.Y + 80));

                    // Arrows appear only when more text lies above (position above 0) or below
                    // (position under MaxScroller).
                    if (textAreaInformation.ScrollerPosition > 0)
                        arrowUp.Draw(spriteBatch, new Point(pos.X + 912, pos.Y + 106));
                    if (textAreaInformation.ScrollerPosition < textAreaInformation.MaxScroller)
                        arrowDown.Draw(spriteBatch, new Point(pos.X + 912, pos.Y + 368));
                }
            }
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            if (!IsAnimating && IsShowing)
            {
                glowAnimation.Update(gameTime);

                // Switches to the sharp background once the animation is done; Show and Hide put
                // the blurred one back.
                background = backgroundNormal;

                // Adds only the Milliseconds component of ElapsedGameTime. At about 16 ms per
                // frame a single frame passes 10, so a held key scrolls 2 units every frame.
                elapsedTime += gameTime.ElapsedGameTime.Milliseconds;
                if (elapsedTime > 10)
                {
                    if (KeyboardInput.IsKeyDown(Keys.Down) || GamePadInput.IsButtonDown(Buttons.RightThumbstickDown))
                    {
                        textAreaInformation.ScrollerPosition = textAreaInformation.ScrollerPosition + 2;
                        elapsedTime = 0;
                    }
                    else if (KeyboardInput.IsKeyDown(Keys.Up) || GamePadInput.IsButtonDown(Buttons.RightThumbstickUp))
                    {
                        textAreaInformation.ScrollerPosition = textAreaInformation.ScrollerPosition - 2;
                        elapsedTime = 0;
                    }
                }
            }
        }


        public void Show(CardInfo info)
        {
            TextHelper.SetCardName(text, info.Name, fontCardInformation, fontCardInformationItalic, Color.White);

            // Card files are numbered from 1, so Index 0 loads "graphics/cards/1".
            card = new Sprite(content.Load<Texture2D>("graphics/cards/" + (info.Index + 1)));

            textAreaInformation.ClearText();
            textAreaInformation.AddText(fontInformationTitle, info.Title, color);
            textAreaInformation.AddText(fontInformationMeaning, info.Meaning, color);
            // Each newly shown card starts at the top of its text.
            textAreaInformation.ScrollerPosition = 0;

            // The blurred background stays up during the opening scale until Update swaps it.
            background = backgroundBlur;

            // The base Show sets IsShowing, starts the opening animation and plays the swish
            // sound.
            Show();
        }

        public override void Hide()
        {
            base.Hide();

            // The blurred background is used while the window shrinks away.
            background = backgroundBlur;
        }

        /// <summary>
        /// Loads all contents into the graphics card memory.
        /// </summary>
        public override void LoadContent(Microsoft.Xna.Framework.Content.ContentManager content)
        {
            base.LoadContent(content);
            // Both backgrounds shift by the same offset: the normal one to (495,178) and the
            // blurred one to (513,197).
            int xDiff = -18;
            int yDiff = -58;

            backgroundNormal = new Sprite(content.Load<Texture2D>("graphics/drop_card_information"), new Point(513 + xDiff, 236 + yDiff));
            backgroundBlur = new Sprite(content.Load<Texture2D>("graphics/drop_card_information_blur"), new Point(531 + xDiff, 255 + yDiff));

            SoundManager.AddSound("sounds/NextButton3");
            SoundManager.AddSound("sounds/NextButton2");

            this.content = content;

            title = new Sprite(content.Load<Texture2D>("graphics/drop_card_rare_event"));

            fontCardInformation = new FontManager(content.Load<SpriteFont>("fonts/drawing_card_name"));
            fontCardInformationItalic = new FontManager(content.Load<SpriteFont>("fonts/drawing_card_name_italic"));

            // Must be set before the text boxes and CreateGlowAnimation, which derive their
            // positions from it.
            pos = new Point(147, 181);
            // Name box at (775,209), 361 by 39.
            text = new RichText(new Rectangle(pos.X + 628, pos.Y + 28, 361, 39));
            // Text area at (829,301), 256 by 245; the arrows sit at x 1059 beside it.
            textAreaInformation = new TextArea(new Rectangle(pos.X + 682, pos.Y + 120, 256, 245), ScreenManager.GetDevice());
            fontInformationTitle = new FontManager(content.Load<SpriteFont>("fonts/drop_card_information_title"));
            fontInformationMeaning = new FontManager(content.Load<SpriteFont>("fonts/drop_card_information_meaning"));

            glow = new Sprite(content.Load<Texture2D>("graphics/drop_card_glow"), new Point(121, 186));

            arrowDown = new Sprite(content.Load<Texture2D>("graphics/reading_arrow_down"));
            arrowUp = new Sprite(content.Load<Texture2D>("graphics/reading_arrow_up"));

            CreateGlowAnimation();
        }
        #endregion

        #region private methods

        private void CreateGlowAnimation()
        {
            // Glow anchor is (147+389+121, 181+53+186) = (657,420).
            Point p = new Point(pos.X + 389 + 121, pos.Y + 53 + 186);

            glowAnimation = new MotionAnimation();
            // Four frames of 1500, 500, 1500 and 500 ms make a looping 4000 ms cycle in which the
            // last value moves between 0.9 and 1.0.
            glowAnimation.Add(new MotionFrame(new Transformation(p, 0, 0.9f), 1500));
            glowAnimation.Add(new MotionFrame(new Transformation(p, 0, 1.0f), 500));
            glowAnimation.Add(new MotionFrame(new Transformation(p, 0f, 1.0f), 1500));
            glowAnimation.Add(new MotionFrame(new Transformation(p, 0f, 0.9f), 500));
            glowAnimation.Loop = true;

            // Starts at load time, but Update advances it only while the window is shown and
            // settled.
            glowAnimation.Play();
        }

        #endregion
    }
}
