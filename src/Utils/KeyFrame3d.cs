using System;
using Microsoft.Xna.Framework;

namespace TarotExplorer.Utils
{
    /// <summary>
    /// This frame holds a 3D pose with two timings: how long the pose is shown, and how long the
    /// move into it takes.
    /// </summary>
    public class KeyFrame3d
    {
        private Transformation3d transformation;
        private Int32 displayMilliseconds;
        private Int32 transitionMilliseconds;

        /// <summary>
        /// Construct the KeyFrame specifying the 3d transformation of this frame and
        /// the amount of milliseconds it shall be on.
        /// </summary>
        /// <param name="transformation"></param>
        /// <param name="displayMilliseconds"></param>
        /// <param name="transitionMilliseconds"></param>
        public KeyFrame3d(Transformation3d transformation, Int32 displayMilliseconds, Int32 transitionMilliseconds)
        {
            this.transitionMilliseconds = transitionMilliseconds;
            this.displayMilliseconds = displayMilliseconds;
            this.transformation = transformation;
        }

        #region properties

        /// <summary>
        /// Gets the transformation of this key frame.
        /// </summary>
        public Transformation3d Transformation
        {
            get { return transformation; }
        }

        /// <summary>
        /// Gets the milliseconds that this frame shall be displayed.
        /// </summary>
        public Int32 DisplayMilliseconds
        {
            get { return displayMilliseconds; }
        }

        /// <summary>
        /// Gets the number of milliseconds for the transition to this frame.
        /// </summary>
        public Int32 TransitionMilliseconds
        {
            get { return transitionMilliseconds; }
        }

        #endregion
    }
}
