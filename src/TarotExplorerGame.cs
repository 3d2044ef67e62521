using System;
using System.Threading;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using TarotExplorer.Screens;
using TarotExplorer.Entities.Cameras;
using TarotExplorer.Entities.Models;
using TarotExplorer.Utils.Inputs;
using TarotExplorer.Entities.Helpers;
using TarotExplorer.Configuration;
using TarotExplorer.Utils.Sound;

namespace TarotExplorer
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class TarotExplorerGame : Microsoft.Xna.Framework.Game
    {
        private GraphicsDeviceManager graphics;
        private SpriteBatch spriteBatch;
        private Microsoft.Xna.Framework.GamerServices.GamerServicesComponent gameService;

        /// <summary>
        /// Background thread that polls the music player once a second, independent of the frame
        /// loop.
        /// </summary>
        private Thread musicThread;

        public TarotExplorerGame()
        {
            this.graphics = new GraphicsDeviceManager(this);
            // Runs before the device exists, so the configured size is in place when the window is
            // first created.
            SetScreenResolution();

            graphics.PreparingDeviceSettings +=
              new EventHandler<PreparingDeviceSettingsEventArgs>
                 (OnPreparingDeviceSettings);

            this.Content.RootDirectory = "Content";

            // Frames run as fast as possible; anything timed must use the elapsed GameTime rather
            // than assume a fixed step.
            IsFixedTimeStep = false;

            gameService = new Microsoft.Xna.Framework.GamerServices.GamerServicesComponent(this);
            this.Components.Add(gameService);
        }

        private void OnPreparingDeviceSettings(Object sender,
           PreparingDeviceSettingsEventArgs e)
        {
            // PreserveContents keeps render target contents after switching targets; without it
            // they may come back undefined.
            e.GraphicsDeviceInformation.PresentationParameters.RenderTargetUsage =
               RenderTargetUsage.PreserveContents;
            PresentationParameters pp =
                       e.GraphicsDeviceInformation.PresentationParameters;
            // Four-sample antialiasing at the lowest quality level the hardware offers.
            pp.MultiSampleQuality = 0; // standard quality
            pp.MultiSampleType = MultiSampleType.FourSamples; // FSAA
        }

        private void SetScreenResolution()
        {
            this.graphics.PreferredBackBufferWidth = ScreenConfiguration.Width;
            this.graphics.PreferredBackBufferHeight = ScreenConfiguration.Height;
            this.graphics.IsFullScreen = false;
            this.graphics.ApplyChanges();
        }

        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load any non-graphic
        /// related content.  Calling base.Initialize will enumerate through any components
        /// and initialize them as well.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();

            // 1.7777778 is 16:9; the first camera added becomes the active one.
            CameraManager.AddCamera(new FreeCamera("camera", 1.7777778f));
            
            ScreenManager.Add(new TarotExplorer.Screens.LoadingScreen());
        }

        /// <summary>
        /// LoadContent will be called once per game and is the place to load
        /// all of your content.
        /// </summary>
        protected override void LoadContent()
        {
            // Create a new SpriteBatch, which can be used to draw textures.
            spriteBatch = new SpriteBatch(GraphicsDevice);

            //Load screenmanger content
            ScreenManager.LoadContent(this.Content);
            // The device is handed over after LoadContent, so screens must not reach
            // ScreenManager.GetDevice while loading.
            ScreenManager.SetDevice(GraphicsDevice);

            //Setup ViewportManager(always after setting device)
            ViewportManager.SetDevice(GraphicsDevice);

            SoundManager.Content = Content;
            MusicManager.Content = this.Content;
            // The thread loops forever; as a background thread it does not keep the process alive
            // when the window is closed, and the quit aborts it before Exit.
            musicThread = new Thread(new ThreadStart(MusicLoop));
            musicThread.IsBackground = true;
            musicThread.Start();
        }

        public void MusicLoop()
        {
            while (true)
            {
                MusicPlayer.Instance.Update();
                // Polling once a second means track changes may lag up to a second.
                Thread.Sleep(1000);
            }
        }

        /// <summary>
        /// UnloadContent will be called once per game and is the place to unload
        /// all content.
        /// </summary>
        protected override void UnloadContent()
        {
        }

        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Update(GameTime gameTime)
        {
            // Input and screens only advance while the window has focus; drawing continues
            // regardless.
            if (this.IsActive)
            {
                //Get input states
                KeyboardInput.Update(gameTime);
                GamePadInput.Update(gameTime);

                //Update camera
                CameraManager.ActiveCamera.Update(gameTime);

                //Update ScreenManager
                ScreenManager.Update(gameTime);

                //if there are no more dispaly in displaystack, exit game
                if (ScreenManager.Top == null)
                {
                    // Abort may throw on a thread that has already ended; failure is ignored so
                    // shutdown still proceeds.
                    try
                    {
                        musicThread.Abort();
                    }
                    catch
                    {
                    }

                    MusicManager.Stop();
                    Exit();
                    return;
                }
            }

            base.Update(gameTime);

        }

        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {            
            GraphicsDevice.Clear(Color.Black);

            // SaveState restores device render states after the batch, so 3D drawing inside
            // screens is not left with sprite settings.
            spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.SaveState);
            ScreenManager.Draw(this.spriteBatch);
            spriteBatch.End();

            base.Draw(gameTime);
        }
    }

}
