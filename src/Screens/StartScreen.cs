/*
 * Runs the title screen in two states. Before start it shows a press-start prompt and handles the
 * quit, credits and extra-controls popups; after start it hands input to the main menu. A single
 * GameInfo is created with the screen, gets controller index 0 on start and the chosen spread from
 * the menu's SpreadSelected event. That GameInfo then goes to the GameScreen that replaces this
 * one. The shoulder buttons mute or unmute music in either state.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using TarotExplorer.Utils;
using Microsoft.Xna.Framework.Input;
using TarotExplorer.Utils.Inputs;
using TarotExplorer.Configuration;
using TarotExplorer.Utils.Sound;
using Microsoft.Xna.Framework.GamerServices;
using TarotExplorer.Entities;
using TarotExplorer.Entities.Actions;
using TarotExplorer.Entities.Displays;
using TarotExplorer.Entities.Helpers;

namespace TarotExplorer.Screens
{
    public class StartScreen : IScreen
    {
        Sprite screen, logoStars, pressStart;
        MotionAnimation logoAnimation;
        MainMenu mainMenu;
        PopUpAdditionalControls popUpAdditionalControls;
        PopUpCredits popUpCredits;
        PopUpQuit popUpQuit;
        GameInfo info;
        /// <summary>
        /// False shows the press-start prompt; true shows and updates the main menu.
        /// </summary>
        bool started;

        public StartScreen()
        {
            this.started = false;
            this.info = new GameInfo();
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            // The spinning stars are drawn before the screen image, which is laid over them.
            logoStars.Draw(spriteBatch, logoAnimation);
            screen.Draw(spriteBatch, Point.Zero);
            if (started)
            {
                mainMenu.Draw(spriteBatch);
            }
            else
            {
                pressStart.Draw(spriteBatch, new Point(ScreenConfiguration.WidthDiv2, 448));
            }
            popUpAdditionalControls.Draw(spriteBatch);
            popUpCredits.Draw(spriteBatch);
            popUpQuit.Draw(spriteBatch);
        }

        public void Update(GameTime gameTime)
        {
            // Set on every update so the background returns to the main look whenever this screen
            // runs.
            ScreenManager.Background.IsMain = true;
            ScreenManager.Background.Visible = true;

            logoAnimation.Update(gameTime);

            // Popups animate every frame in both states; only their input handling below is gated.
            popUpAdditionalControls.Update(gameTime);
            popUpCredits.Update(gameTime);
            popUpQuit.Update(gameTime);

            if (!started)
            {
                // The quit prompt takes precedence over credits, and credits over the controls
                // popup. The idle keys work only when none of them is showing.
                if (popUpQuit.IsShowing)
                {
                    if (GamePadInput.IsButtonPressed(Buttons.X) || KeyboardInput.IsKeyPressed(Keys.Escape))
                    {
                        popUpQuit.Hide();
                    }
                    else if (GamePadInput.IsButtonPressed(Buttons.B) || KeyboardInput.IsKeyPressed(Keys.Enter))
                    {
                        // Confirming quit in trial mode adds the full-version screen instead of
                        // removing every screen.
                        if (Guide.IsTrialMode)
                        {
                            ScreenManager.Add(new FullVersionScreen());
                        }
                        else
                        {
                            ScreenManager.RemoveAll();
                        }
                        // Returning skips the mute handling below in the frame where the screen
                        // stack changed.
                        return;
                    }
                }
                else if (popUpCredits.IsShowing)
                {
                    if (GamePadInput.IsButtonPressed(Buttons.X) || KeyboardInput.IsKeyPressed(Keys.Space))
                    {
                        popUpCredits.Hide();
                    }
                }
                else if (popUpAdditionalControls.IsShowing)
                {
                    if (GamePadInput.IsButtonPressed(Buttons.X) || KeyboardInput.IsKeyPressed(Keys.Space))
                    {
                        popUpAdditionalControls.Hide();
                    }
                }
                else
                {
                    // These checks are separate ifs, so different keys pressed in one frame can
                    // each act.
                    if (KeyboardInput.IsKeyPressed(Keys.Enter) || GamePadInput.IsButtonPressed(Buttons.Start) || GamePadInput.IsButtonPressed(Buttons.A))
                    {
                        SoundManager.Play("sounds/NextButton3");
                        started = true;
                        info.ControllerIndex = 0;
                    }
                    if (GamePadInput.IsButtonPressed(Buttons.Back) || GamePadInput.IsButtonPressed(Buttons.B) || KeyboardInput.IsKeyPressed(Keys.Escape))
                    {
                        popUpQuit.Show();
                        SoundManager.Play("sounds/BackButton1");
                    }
                    if (GamePadInput.IsButtonPressed(Buttons.LeftTrigger) || GamePadInput.IsButtonPressed(Buttons.RightTrigger) || KeyboardInput.IsKeyPressed(Keys.Space))
                    {
                        popUpAdditionalControls.Show();
                    }
                    if (GamePadInput.IsButtonPressed(Buttons.DPadUp) || KeyboardInput.IsKeyPressed(Keys.C))
                    {
                        if (!popUpCredits.IsShowing)
                        {
                            popUpCredits.Show();
                            // If the controls or quit popup was opened earlier in this same frame,
                            // it is closed so the credits show alone.
                            if (popUpAdditionalControls.IsShowing)
                            {
                                popUpAdditionalControls.Hide();
                            }
                            else if (popUpQuit.IsShowing)
                            {
                                popUpQuit.Hide();
                            }
                        }
                    }
                }
            }
            else
            {
                // While credits are showing, the menu gets no updates and Escape or B is ignored.
                if (!popUpCredits.IsShowing)
                {
                    mainMenu.Update(gameTime);
                    if (KeyboardInput.IsKeyPressed(Keys.Escape) || GamePadInput.IsButtonPressed(Buttons.B))
                    {
                        started = false;
                        SoundManager.Play("sounds/BackButton1");
                    }
                }
            }

            if (GamePadInput.IsButtonPressed(Buttons.RightShoulder))
            {
                MusicPlayer.Instance.DisableMute();
            }
            else if (GamePadInput.IsButtonPressed(Buttons.LeftShoulder))
            {
                MusicPlayer.Instance.EnableMute();
            }
        }

        public void LoadContent(Microsoft.Xna.Framework.Content.ContentManager content)
        {
            SoundManager.AddSound("sounds/NextButton3");
            screen = new Sprite(content.Load<Texture2D>("graphics/start_screen"));
            logoStars = new Sprite(content.Load<Texture2D>("graphics/logo_big_stars"), new Point(104, 104));
            logoAnimation = new MotionAnimation();
            logoAnimation.Loop = true;
            // Loops two frames at the fixed point (635, 175); only the second transformation value
            // differs between them.
            logoAnimation.Add(new MotionFrame(new Transformation(new Point(635, 175), 0), 5000));
            logoAnimation.Add(new MotionFrame(new Transformation(new Point(635, 175), 90), 0));
            logoAnimation.Play();
            // Center (200, 0) is the draw origin, so the point 200 pixels into the image lands at
            // the X passed in Draw, ScreenConfiguration.WidthDiv2.
            pressStart = new Sprite(content.Load<Texture2D>("graphics/press_start"), new Point(200, 0));
            mainMenu = new MainMenu();
            mainMenu.LoadContent(content);
            // The menu reports the chosen spread through this event, whose handler replaces the
            // screen.
            mainMenu.SpreadSelected += new MainMenu.SpreadSelectedEvent(mainMenu_SpreadSelected);
            popUpAdditionalControls = new PopUpAdditionalControls();
            popUpAdditionalControls.LoadContent(content);
            popUpCredits = new PopUpCredits();
            popUpCredits.LoadContent(content);
            popUpQuit = new PopUpQuit();
            popUpQuit.LoadContent(content);
        }

        void mainMenu_SpreadSelected(SpreadInfo spreadInfo)
        {
            info.SelectedSpread = spreadInfo;
            // Swaps this screen for the game screen, handing it the same GameInfo filled in here
            // and at start.
            ScreenManager.AddAndRemove(new GameScreen(info));
        }
    }
}
