/*
 * Shows a loading image with animated star and logo sprites while a separate thread loads card
 * textures, models and other assets into the shared ContentManager, which then holds them for
 * later screens. When that thread sets the loading flag, the next Update replaces this screen with
 * StartScreen. LoadContent starts the thread, so it must run, as ScreenManager.Add does, before
 * Update.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework;
using TarotExplorer.Utils;
using TarotExplorer.Configuration;
using System.Threading;

namespace TarotExplorer.Screens
{
    public class LoadingScreen : IScreen
    {
        private Texture2D image;
        private Sprite logo;
        private Sprite logoStars;
        private MotionAnimation logoAnimation;
        private Point position;
        private ContentManager content;
        private Thread loadingThread;
        /// <summary>
        /// Set to true only at the end of LoadingMethod; Update treats true as the signal that all
        /// assets are in.
        /// </summary>
        private bool loading;

        public LoadingScreen()
        {
            loading = false;
            position = new Point(529, 358);
        }

        public void LoadingMethod()
        {
            // Cards are numbered 1 to maxCards inclusive, and each loads one texture from the
            // graphics folder and one from the models folder; the results are discarded.
            for (int i = 1; i <= GameConfiguration.maxCards; i++)
            {
                content.Load<Texture2D>("graphics/cards/" + i);
                content.Load<Texture2D>("models/cards/" + i);
            }

            content.Load<Texture2D>("graphics/background_waves");
            content.Load<Texture2D>("graphics/reading_information");
            content.Load<Texture2D>("graphics/drop_card_information");
            content.Load<Texture2D>("graphics/drop_card_information_blur");
            content.Load<Texture2D>("graphics/drawing_information");
            content.Load<Texture2D>("graphics/reading_information_blur");
            content.Load<Texture2D>("graphics/popup_exit_reading");
            content.Load<Texture2D>("graphics/shuffle_instructions");
            
            content.Load<Model>("models/selector");
            content.Load<Model>("models/spot");

            content.Load<Model>("models/cards/card");

            loading = true;
        }

        #region IScreen Members

        public void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(image, Vector2.Zero, Color.White);
            logoStars.Draw(spriteBatch, logoAnimation);
            logoStars.Draw(spriteBatch, logoAnimation);
            logo.Draw(spriteBatch, position);
        }

        public void Update(GameTime gameTime)
        {
            ScreenManager.Background.Visible = false;
            logoAnimation.Update(gameTime);

            // AddAndRemove loads StartScreen's content on this thread, then removes this screen,
            // which sat just below it.
            if(loading)
                ScreenManager.AddAndRemove(new StartScreen());
        }

        public void LoadContent(ContentManager content)
        {
            image = content.Load<Texture2D>("graphics/loading_screen");
            logo = new Sprite(content.Load<Texture2D>("graphics/loading_logo"), new Point(99, 100));
            logoStars = new Sprite(content.Load<Texture2D>("graphics/logo_small_stars"), new Point(69, 69));

            logoAnimation = new MotionAnimation();
            logoAnimation.Loop = true;
            // The second Transformation value goes from 0 to 90 over the first frame's 5000 ms at
            // a fixed position, and the animation loops.
            logoAnimation.Add(new MotionFrame(new Transformation(position, 0f), 5000));
            logoAnimation.Add(new MotionFrame(new Transformation(position, 90), 0));
            logoAnimation.Play();

            // The content manager is stored before the thread starts, because LoadingMethod reads
            // it.
            this.content = content;
            loadingThread = new Thread(LoadingMethod);
            loadingThread.Start();
        }

        #endregion
    }
}
