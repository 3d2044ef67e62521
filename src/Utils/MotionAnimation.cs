/*
 * Keyframed 2D motion that blends position, rotation, scale and alpha between the current
 * MotionFrame and the next one. It uses the base Animation's CurrentFrame and CurrentAmount, with
 * linear blending by default and SmoothStep in Smooth mode. The first frame added becomes the
 * current transformation, so the start pose can be read before any Update.
 */
using System;
using Microsoft.Xna.Framework;

namespace TarotExplorer.Utils
{
    public class MotionAnimation : Animation
    {
        public MotionAnimation()
            : base()
        {
            this.currentTransformation = null;
            Mode = AnimationMode.Lineal;
        }

        Transformation currentTransformation;
        public Transformation CurrentTransformation
        {
            get { return currentTransformation; }
        }

        public new void Add(MotionFrame frame)
        {
            base.Add(frame);
            if (this.currentTransformation == null)
            {
                // Only the first frame is used, so Draw before the first Update shows the start
                // pose.
                this.currentTransformation = frame.Transformation;
            }
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            // Blends the frame at CurrentFrame with the one after it, so every animation needs at
            // least two frames.
            currentTransformation = GetTransformation((GetFrame(CurrentFrame) as MotionFrame).Transformation, (GetFrame(CurrentFrame + 1) as MotionFrame).Transformation, CurrentAmount);
        }

        public enum AnimationMode
        {
            Smooth,
            Lineal
        }

        public AnimationMode Mode { get; set; }

        private Transformation GetTransformation(Transformation t1, Transformation t2, float amount)
        {
            Transformation newT = new Transformation();
            // Positions are rounded to whole pixels. For example, X from 310 to 420 at amount .5
            // gives 365.
            newT.Position = new Point(Convert.ToInt32(GetValue(t1.Position.X, t2.Position.X, amount)), Convert.ToInt32(GetValue(t1.Position.Y, t2.Position.Y, amount)));
            newT.Rotation = GetValue(t1.Rotation, t2.Rotation, amount);
            newT.Scale = GetValue(t1.Scale, t2.Scale, amount);
            // Alpha is rounded to a byte. Going from 255 to 0 at amount .5 gives 127.5, which
            // rounds to even and becomes 128.
            newT.Alpha = Convert.ToByte(GetValue(t1.Alpha, t2.Alpha, amount));
            return newT;
        }

        private float GetValue(float v1, float v2, float amount)
        {
            if (Mode == MotionAnimation.AnimationMode.Lineal)
            {
                return MathHelper.Lerp(v1, v2, amount);
            }
            else
            {
                return MathHelper.SmoothStep(v1, v2, amount);
            }
        }
    }
}
