/*
 * Draws the full-screen backdrop each frame: the current frame of a muted, non-looping video (or a
 * static texture until the first video frame arrives), a lens overlay when IsMain is set, and a
 * waves texture on top. Update copies the player's latest frame into currentTexture, and Draw
 * renders whatever it holds. LoadContent must run before Update or Draw, because it loads the
 * textures and creates and starts the player. Draw ends and restarts the caller's sprite batch
 * twice, so the caller must have a batch begun and gets back a begun alpha-blend batch.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Media;
using TarotExplorer.Screens;
using TarotExplorer.Configuration;

namespace TarotExplorer.Entities
{
    public class Background
    {      
        private Video video;
        private VideoPlayer videoPlayer;
        private VideoPlayer videoPlayer2;
        private Texture2D lens;
        private Texture2D waves;
        private Texture2D background;
        private Texture2D currentTexture;

        public Background()
        {
            this.IsMain = true;
            this.Visible = true;
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            if (Visible)
            {
                // Blending is switched off for the video frame and back on before the overlays.
                ScreenManager.GetDevice().RenderState.AlphaBlendEnable = false;

                spriteBatch.Draw(currentTexture,
                    new Rectangle(0,
                    0,
                    TarotExplorer.Configuration.ScreenConfiguration.Width,
                    TarotExplorer.Configuration.ScreenConfiguration.Height),
                    Color.White);

                ScreenManager.GetDevice().RenderState.AlphaBlendEnable = true;

                if (this.IsMain)
                {
                    // With SourceColor and One the lens colour, multiplied by itself, is added
                    // onto what is behind it, so dark areas of the lens change the picture little.
                    ScreenManager.GetDevice().RenderState.SourceBlend = Blend.SourceColor;
                    ScreenManager.GetDevice().RenderState.DestinationBlend = Blend.One;
                 
                    spriteBatch.Draw(
                        lens,
                    new Rectangle(0,
                    0,
                    TarotExplorer.Configuration.ScreenConfiguration.Width,
                    TarotExplorer.Configuration.ScreenConfiguration.Height),
                    Color.White);
                }

                // Ending the batch flushes the queued sprites; beginning again lets the waves
                // texture go out in its own batch with the blend factors set just below.
                spriteBatch.End();
                spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred,  SaveStateMode.None);

                // These factors replace the ones the AlphaBlend Begin sets, compositing the waves
                // texture as if its colour were premultiplied by alpha.
                ScreenManager.GetDevice().RenderState.SourceBlend = Blend.One;
                ScreenManager.GetDevice().RenderState.DestinationBlend = Blend.InverseSourceAlpha;

                spriteBatch.Draw(
                        waves,
                    Vector2.Zero,
                    Color.White);

                spriteBatch.End();
                spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.None);
            }
        }

        public void Update(GameTime gameTime)
        {
            if (this.Visible)
            {

                // Without looping the player stops after its last frame; on that Update, Resume is
                // called and currentTexture keeps its previous frame.
                if (videoPlayer.State == MediaState.Stopped)
                {
                    videoPlayer.Resume();
                }
                else
                {
                    currentTexture = videoPlayer.GetTexture();
                }
            }
        }

        /// <summary>
        /// Selects whether Draw adds the lens overlay; the constructor sets it true.
        /// </summary>
        public bool IsMain
        {
            get;
            set;
        }

         /// <summary>
         /// When false, Draw and Update both do nothing, so the video frame is not refreshed
         /// either; FullVersionScreen and LoadingScreen set it false every Update.
         /// </summary>
         public bool Visible
        {
            get;
            set;    
        }

        public void LoadContent(ContentManager content)
        {           
            background = content.Load<Texture2D>("graphics/background");
            waves = content.Load<Texture2D>("graphics/background_waves");
            lens = content.Load<Texture2D>("graphics/background_lens");
            video = content.Load<Video>("videos/elvolor_cloud_anim6_audio");
            // Starting from the static texture gives Draw something to show before Update fetches
            // the first video frame.
            currentTexture = background;

            videoPlayer = new VideoPlayer();
            videoPlayer.IsLooped = false;
            videoPlayer.IsMuted = true;
            videoPlayer.Play(video);
        }
    }
}
