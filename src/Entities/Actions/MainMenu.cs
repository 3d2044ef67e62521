/*
 * Runs the main menu, which shows a row of spread icons with a pulsing selector that slides
 * between them, plus the name and description of the selected spread. LoadContent must run before
 * Update or Draw. It loads the art and fonts, starts the looping pulse, loads the spread list and
 * calls MoveSelectorTo(0), which creates the motion animation that Draw reads. Update moves the
 * selection with left and right, raises SpreadSelected on Enter or A, and opens the marketplace on
 * Y. In trial mode only the first spread can be chosen, and every other spread is drawn with a
 * locked banner.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using TarotExplorer.Configuration;
using TarotExplorer.Entities.Helpers;
using TarotExplorer.Utils;
using TarotExplorer.Utils.Inputs;
using TarotExplorer.Utils.Sound;


namespace TarotExplorer.Entities.Actions
{
    public class MainMenu
    {
        Texture2D image;
        Sprite icons;
        Sprite selector;
        /// <summary>
        /// Index into spreads of the highlighted spread; it also picks the selector's slot on
        /// screen.
        /// </summary>
        int selectedSpread;

        List<SpreadInfo> spreads;

        FontManager fontTitle;
        FontManager fontDescription;
        Sprite spreadLocked;

        MotionAnimation selectorAnimation;
        MotionAnimation selectorMotionAnimation;

        public MainMenu()
        {
            selectedSpread = 0;
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(image, new Vector2(177, 386), Color.White);
            // The selector's X comes from the sliding motion animation and its scale from the
            // pulse animation, while Y stays fixed at 454.
            selector.Draw(spriteBatch, new Point(selectorMotionAnimation.CurrentTransformation.Position.X, 454), 0, selectorAnimation.CurrentTransformation.Scale);
            icons.Draw(spriteBatch, new Point(278, 421));


            fontTitle.DrawStringAligned(spreads[selectedSpread].Name, spriteBatch, FontManager.Align.Center, 0, 498, ScreenConfiguration.Width, Color.White);
            fontDescription.DrawStringAligned(spreads[selectedSpread].Description, spriteBatch, FontManager.Align.Center, 0, 532, ScreenConfiguration.Width, new Color(204, 204, 255));

            // Matches the rule in Update: in trial mode every spread after the first is locked, so
            // the banner shows for it.
            if (selectedSpread > 0 && Guide.IsTrialMode)
            {
                spreadLocked.Draw(spriteBatch, new Point(0, 320));
            }
        }

        public void Update(GameTime gameTime)
        {
            selectorAnimation.Update(gameTime);
            selectorMotionAnimation.Update(gameTime);

            if (KeyboardInput.IsKeyPressed(Microsoft.Xna.Framework.Input.Keys.Left) || GamePadInput.IsButtonPressed(Microsoft.Xna.Framework.Input.Buttons.LeftThumbstickLeft) || GamePadInput.IsButtonPressed(Microsoft.Xna.Framework.Input.Buttons.DPadLeft))
            {
                // Input is ignored while the selector is still sliding, so a new move never starts
                // from a half-finished one. The lower bound keeps the index at 0 or above.
                if (selectedSpread > 0 && !selectorMotionAnimation.IsPlaying)
                {
                    SoundManager.Play("sounds/OtherButton1");
                    MoveSelectorTo(selectedSpread - 1);
                }
            }

            if (KeyboardInput.IsKeyPressed(Microsoft.Xna.Framework.Input.Keys.Right) || GamePadInput.IsButtonPressed(Microsoft.Xna.Framework.Input.Buttons.LeftThumbstickRight) || GamePadInput.IsButtonPressed(Microsoft.Xna.Framework.Input.Buttons.DPadRight))
            {
                // The upper bound is the literal 6, so indexes 0 to 6 can be reached; spreads
                // needs at least seven entries for Draw to index it.
                if (selectedSpread < 6 && !selectorMotionAnimation.IsPlaying)
                {
                    SoundManager.Play("sounds/OtherButton1");
                    MoveSelectorTo(selectedSpread + 1);
                }
            }

            

            if (KeyboardInput.IsKeyPressed(Microsoft.Xna.Framework.Input.Keys.Enter) || GamePadInput.IsButtonPressed(Microsoft.Xna.Framework.Input.Buttons.A))
            {
                // A spread can be picked when it is the first one or when the game is not in trial
                // mode. SpreadSelected is invoked directly, so a handler has to be attached by
                // then.
                if (selectedSpread == 0 || !Guide.IsTrialMode)
                {
                    SoundManager.Play("sounds/NextButton3");
                    SpreadSelected(spreads[selectedSpread]);
                }
                else
                {
                    SoundManager.Play("sounds/Locked_PleaseRegister");
                }
            }

            // Checks each of the four gamepad indexes so the marketplace opens for the player
            // whose controller pressed Y.
            for (int i = 0; i < 4; i++)
            {
                if (KeyboardInput.IsKeyPressed(Microsoft.Xna.Framework.Input.Keys.Y) || GamePadInput.IsButtonPressed(Microsoft.Xna.Framework.Input.Buttons.Y, i))
                {
                    if (selectedSpread > 0 && Guide.IsTrialMode)
                    {
                        try
                        {
                            // Music and sounds are stopped before the Guide is shown.
                            MusicManager.Stop();
                            SoundManager.StopAllSounds();
                            Guide.ShowMarketplace((PlayerIndex)i);
                        }
                        catch (GamerPrivilegeException)
                        {
                            // If the profile can't use the marketplace, the sign-in screen is
                            // shown instead with four panes, online profiles only.
                            Guide.ShowSignIn(4, true);
                        }
                    }
                }
            }
        }

        public delegate void SpreadSelectedEvent(SpreadInfo spreadInfo);
        public event SpreadSelectedEvent SpreadSelected;

        /// <summary>
        /// Builds a non-looping two-frame slide from the current icon slot to the new one, lasting
        /// 100 ms. A slot's X is 310 + 110 * index, so going from 1 to 2 slides from 420 to 530.
        /// selectedSpread is updated at once, so the text changes while the selector is still
        /// moving. LoadContent calls this with the same index, which gives a still start at 310.
        /// </summary>
        private void MoveSelectorTo(int newIndex)
        {
            selectorMotionAnimation = new MotionAnimation();
            selectorMotionAnimation.Add(new MotionFrame(new TarotExplorer.Utils.Transformation(new Point(310 + 110 * selectedSpread, 0), 0, 1), 100));
            selectorMotionAnimation.Add(new MotionFrame(new TarotExplorer.Utils.Transformation(new Point(310 + 110 * newIndex, 0), 0, 1), 0));
            selectorMotionAnimation.Loop = false;
            selectorMotionAnimation.Play();
            selectedSpread = newIndex;
        }

        public void LoadContent(ContentManager content)
        {
            SoundManager.AddSound("sounds/Locked_PleaseRegister");
            SoundManager.AddSound("sounds/OtherButton1");

            image = content.Load<Texture2D>("graphics/main_menu");
            selector = new Sprite(content.Load<Texture2D>("graphics/main_menu_selector"), new Point(56, 55));
            CreateAnimation();
            icons = new Sprite(content.Load<Texture2D>("graphics/icons"));

            fontTitle = new FontManager(content.Load<SpriteFont>("fonts/spread_title"));
            fontDescription = new FontManager(content.Load<SpriteFont>("fonts/spread_description"));

            spreads = LoaderManager.LoadSpreads();
            this.selectedSpread = 0;
            this.MoveSelectorTo(this.selectedSpread);

            spreadLocked = new Sprite(content.Load<Texture2D>("graphics/spread_locked"));
        }

        /// <summary>
        /// Pulse for the selector: scale goes from 1 to 1.1 over 1000 ms, then back to 1 over 1000
        /// ms, and loops. The last frame only closes the cycle, so its duration is 0.
        /// </summary>
        private void CreateAnimation()
        {
            selectorAnimation = new MotionAnimation();
            this.selectorAnimation.Add(new MotionFrame(new TarotExplorer.Utils.Transformation(Point.Zero, 0, 1), 1000));
            this.selectorAnimation.Add(new MotionFrame(new TarotExplorer.Utils.Transformation(Point.Zero, 0, 1.1f), 1000));
            this.selectorAnimation.Add(new MotionFrame(new TarotExplorer.Utils.Transformation(Point.Zero, 0, 1), 0));
            this.selectorAnimation.Loop = true;
            selectorAnimation.Play();
        }
    }
}
