using System;
using TarotExplorer.Utils;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using TarotExplorer.Configuration;
using TarotExplorer.Screens;
using TarotExplorer.Utils.Sound;

namespace TarotExplorer.Entities.Displays
{
    /// <summary>
    /// Class that represents a pop up windows that is darkening the bakground.
    /// </summary>
    public class PopUpWindow
    {
        #region private variables
        Texture2D darken;

        protected Sprite background;
        protected MotionAnimation animation;
        #endregion

        #region constructors

        public PopUpWindow()
        {
            IsShowing = false;
        }
        #endregion

        #region properties

        public Boolean IsAnimating
        {
            // After Hide ends, animation is null, so IsAnimating reads false.
            get { return animation != null && animation.IsPlaying; }
        }

        #endregion

        #region public methods

        /// <summary>
        /// Activates the popup window.
        /// </summary>
        public virtual void Show()
        {
            IsShowing = true;

            animation = new MotionAnimation();
            // The window scales from 0.2 to full size over 250 ms at the screen centre.
            animation.Add(new MotionFrame(new Transformation(new Point(ScreenConfiguration.WidthDiv2, ScreenConfiguration.HeightDiv2), 0.0f, 0.2f), 250));
            animation.Add(new MotionFrame(new Transformation(new Point(ScreenConfiguration.WidthDiv2, ScreenConfiguration.HeightDiv2), 0.0f, 1.0f), 0));
            animation.Loop = false;
            animation.Play();

            SoundManager.Play("sounds/CardSwish2");
        }

        /// <summary>
        /// Deactivates the popup window.
        /// </summary>
        public virtual void Hide()
        {
            animation = new MotionAnimation();
            animation.Add(new MotionFrame(new Transformation(new Point(ScreenConfiguration.WidthDiv2, ScreenConfiguration.HeightDiv2), 0.0f, 1.0f), 250));
            animation.Add(new MotionFrame(new Transformation(new Point(ScreenConfiguration.WidthDiv2, ScreenConfiguration.HeightDiv2), 0.0f, 0.2f), 0));
            animation.Loop = false;
            // Only hiding subscribes to Finished, so IsShowing stays true until the shrink
            // completes.
            animation.Finished += new Animation.FinishedDelegate(Animation_Finished);
            animation.Play();

            SoundManager.Play("sounds/CardSwish2");
        }

        public virtual void Animation_Finished()
        {
            // Clearing the animation makes Draw skip the window once the hide has finished.
            animation = null;
            IsShowing = false;
        }

        /// <summary>
        /// Gets whether the pop up is displayed at the moment or not.
        /// </summary>
        public Boolean IsShowing
        {
            get; set;
        }

        /// <summary>
        /// Draws the pop up window on top of the screen
        /// </summary>
        /// <param name="spriteBatch">Sprite batch shall be already used.</param>
        public virtual void Draw(SpriteBatch spriteBatch)
        {
            // Drawing continues while a hide animation runs, even if IsShowing is already false.
            if (IsShowing || animation != null)
            {
                spriteBatch.Draw(darken, Vector2.Zero, Color.White);
                background.Draw(spriteBatch, animation);
            }
        }

        /// <summary>
        /// Updates the pop up window.
        /// </summary>
        public virtual void Update(GameTime gameTime)
        {
            if (animation != null)
            {
                animation.Update(gameTime);
            }
        }

        /// <summary>
        /// Loads the contents used.
        /// </summary>
        public virtual void LoadContent(Microsoft.Xna.Framework.Content.ContentManager content)
        {
            // The sound registered here differs from the one played in Show and Hide.
            SoundManager.AddSound("sounds/CardSwish3");
            darken = content.Load<Texture2D>("graphics/popup_darken");
        }

        #endregion
    }
}
