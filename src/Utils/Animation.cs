using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace TarotExplorer.Utils
{
    /// <summary>
    /// Class that is responsible for managing a simple animation made of
    /// timed frames.
    /// </summary>
    public class Animation
    {
        /// <summary>
        /// Handlers take no arguments and only learn that a non-looping run reached its end.
        /// </summary>
        public delegate void FinishedDelegate();

        // store elapsed time
        private double elapsedMilliseconds;

        // store whether the animation is in progress
        private Boolean playing;

        // store the current frame index
        private int currentFrame;

        /// <summary>
        /// This holds the fraction of the current frame that has elapsed, in the range 0 to 1.
        /// </summary>
        private float currentAmount;

        // store the motion frames
        private List<IFrame> frames;

        // store whether the animation is looping
        public Boolean Loop { set; get; }

        #region events

        /// <summary>
        /// Event that is fired when a non looping animation has finished.
        /// </summary>
        public event FinishedDelegate Finished;

        #endregion

        #region constructors

        public Animation()
        {
            frames = new List<IFrame>();
            Loop = false;
            elapsedMilliseconds = 0;
            playing = false;
            currentFrame = 0;
            currentAmount = 0;
        }

        #endregion

        #region properties

        /// <summary>
        /// Gets the current frame of the animation
        /// </summary>
        public int CurrentFrame
        {
            get { return currentFrame; }
        }

        /// <summary>
        /// Gets the current amount of the animation
        /// </summary>
        public Single CurrentAmount
        {
            get { return currentAmount; }
        }

        /// <summary>
        /// Gets if the animation is currently playing.
        /// </summary>
        public Boolean IsPlaying
        {
            get { return playing; }
        }

        #endregion

        #region public methods

        /// <summary>
        /// Returns the specified frame, or the last frame if the index is beyond the end.
        /// </summary>
        /// <param name="index">Index of the frame.</param>
        public IFrame GetFrame(int index)
        {
            // An empty frame list makes the fallback index -1 and throws, so at least one frame
            // must be added before this is called.
            if (index >= frames.Count)
            {
                return frames[frames.Count - 1];
            }
            else
            {
                return frames[index];
            }
        }

        /// <summary>
        /// Adds the frame to the Animation
        /// </summary>
        /// <param name="frame">Frame to add</param>
        public virtual void Add(IFrame frame)
        {
            frames.Add(frame);
        }

        /// <summary>
        /// Starts the animation.
        /// </summary>
        public void Play()
        {
            // reset properties
            elapsedMilliseconds = 0;
            playing = true;
        }

        /// <summary>
        /// Stops the animation.
        /// </summary>
        public void Stop()
        {
            playing = false;
        }

        /// <summary>
        /// Updates the animation, increasing the elapsed time and checking for frame changes.
        /// </summary>
        /// <param name="gameTime">Simulation time</param>
        public virtual void Update(GameTime gameTime)
        {
            if (playing)
            {
                // update the instance variables
                elapsedMilliseconds += gameTime.ElapsedGameTime.TotalMilliseconds;

                // determine the current frame based on time
                currentFrame = 0;
                Double totalMilliseconds = 0;
                for (int i = 0; i < frames.Count; i++)
                {
                    // A frame covers the span ending at its cumulative end time, inclusive. With
                    // frames of 5000 and 0 ms, an elapsed time of 5000 still lands in frame 0 with
                    // amount 1.
                    if (elapsedMilliseconds <= totalMilliseconds + frames[i].Milliseconds)
                    {
                        // this frame
                        currentAmount = Convert.ToSingle((elapsedMilliseconds - totalMilliseconds) / frames[i].Milliseconds);

                        // Returning here skips the loop and finish handling while time still falls
                        // inside a frame.
                        return;
                    }
                    else
                    {
                        totalMilliseconds += frames[i].Milliseconds;

                        currentFrame++;
                    }
                }

                // exceeded last frame, check for looping
                if (Loop)
                {
                    // reset animation
                    currentFrame = 0;
                    currentAmount = 0;
                    // The wrap keeps the overshoot, so 5100 ms over a 5000 ms total resumes at 100
                    // ms. A total of zero would make the remainder NaN.
                    elapsedMilliseconds = elapsedMilliseconds % totalMilliseconds;
                }
                else
                {
                    // stop animation
                    currentAmount = 1;
                    // A finished non-looping animation holds its last frame at full amount instead
                    // of resetting to frame 0.
                    currentFrame = frames.Count - 1;
                    // Stop runs before Finished fires, so a handler sees IsPlaying as false and
                    // can call Play again.
                    Stop();

                    if (Finished != null)
                    {
                        Finished();
                    }
                }
            }
        }
        #endregion
    }
}
