/*
 * Animates a 3D transformation of translation, rotation and scale through a list of keyframes.
 * Each keyframe is held for its DisplayMilliseconds and then blended toward the next over its
 * TransitionMilliseconds. Update advances the clock and the keyframe index while playing, and
 * GetTransformation reads the value for the current time. With Loop the last keyframe wraps to the
 * first; without it the animation stops on the last keyframe and raises Finished. At least one
 * keyframe must be added before Update or GetTransformation, since both index the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;

namespace TarotExplorer.Utils
{
    public class Animation3d
    {
        private List<KeyFrame3d> keyframes;
        private bool playing;
        private int currentKeyframe;
        private double currentKeyframeElapsedMilliseconds;
        /// <summary>
        /// True while the current keyframe is in its transition window; it tells GetTransformation
        /// to interpolate instead of returning the keyframe unchanged.
        /// </summary>
        private bool needUpdate;
        private bool loop;
        private AnimationType type;

        public Animation3d()
        {
            keyframes = new List<KeyFrame3d>();
            // Reset leaves the animation stopped, so Play must be called before Update advances
            // it.
            Reset();
            loop = false;
            type = AnimationType.Smooth;
        }

        public bool Loop
        {
            get { return loop; }
            set { loop = value; }
        }

        public AnimationType Type
        {
            get { return type; }
            set { type = value; }
        }


        public void AddKeyFrame(KeyFrame3d keyframe)
        {
            keyframes.Add(keyframe);
        }

        /// <summary>
        /// Also resets the index, clock and playing state, so the index cannot point past a list
        /// that has been emptied or shortened.
        /// </summary>
        public void RemoveKeyFrames()
        {
            keyframes.Clear();
            Reset();
        }

        public void Play()
        {
            this.playing = true;
        }

        public void Stop()
        {

            this.playing = false;
        }

        public bool IsStopped()
        {
            return !this.playing;
        }

        // Events

        public delegate void FinishedDelegate();
        public event FinishedDelegate Finished;

        /// <summary>
        /// Keyframes and the Loop and Type settings are left unchanged.
        /// </summary>
        public void Reset()
        {
            currentKeyframe = 0;
            this.playing = false;
            this.currentKeyframeElapsedMilliseconds = 0;
            needUpdate = false;
        }

        public void Update(GameTime gameTime)
        {
            if (playing)
            {
                currentKeyframeElapsedMilliseconds += gameTime.ElapsedGameTime.TotalMilliseconds;

                if (currentKeyframeElapsedMilliseconds >= keyframes[currentKeyframe].DisplayMilliseconds)
                {
                    needUpdate = true;
                }
                else
                {
                    needUpdate = false;
                }

                // Strictly greater: with display 500 and transition 250 the keyframe advances on
                // the first Update where elapsed passes 750, and the time beyond 750 is dropped
                // because the clock restarts at 0.
                if (currentKeyframeElapsedMilliseconds > keyframes[currentKeyframe].DisplayMilliseconds + keyframes[currentKeyframe].TransitionMilliseconds)
                {
                    currentKeyframeElapsedMilliseconds = 0;
                    needUpdate = false;

                    // On the last keyframe without Loop the index stays there, so
                    // GetTransformation keeps returning that keyframe after Finished.
                    if (currentKeyframe < keyframes.Count - 1 || Loop)
                    {
                        // The modulo wraps from the last index back to 0 when looping.
                        currentKeyframe = (currentKeyframe + 1) % TotalKeyframes();
                    }
                    else
                    {
                        Stop();
                        if (Finished != null)
                            Finished();
                    }
                }
            }
        }

        private int TotalKeyframes()
        {
            return keyframes.Count;
        }

        public Transformation3d GetTransformation()
        {
            if (needUpdate)
            {
                // On the last keyframe without Loop there is no next frame to blend toward, so it
                // falls through to the keyframe's own value.
                if (currentKeyframe < TotalKeyframes() - 1 || Loop)
                {
                    double difference = currentKeyframeElapsedMilliseconds - keyframes[currentKeyframe].DisplayMilliseconds;
                    float amount = 0;

                    if (keyframes[currentKeyframe].TransitionMilliseconds > 0)
                    {
                        // amount is the fraction of the transition elapsed, e.g. display 500,
                        // transition 250 and elapsed 600 give 100 / 250 = 0.4; after an Update it
                        // lies in 0..1, and with a zero transition it stays 0.
                        amount = (float)difference / keyframes[currentKeyframe].TransitionMilliseconds;
                    }
                    Transformation3d currentFrame = keyframes[currentKeyframe].Transformation;
                    Transformation3d nextFrame = keyframes[(currentKeyframe + 1) % TotalKeyframes()].Transformation;

                    // Each keyframe's single Tangent is passed for all three parts, but
                    // Interpolate uses it only for translation in Spline mode.
                    Vector3 translation = this.Interpolate(currentFrame.Translate, currentFrame.Tangent, nextFrame.Translate, nextFrame.Tangent, amount, TransformationMode.Translation);
                    Vector3 rotation = this.Interpolate(currentFrame.Rotate, currentFrame.Tangent, nextFrame.Rotate, nextFrame.Tangent, amount, TransformationMode.Rotate);
                    Vector3 scale = this.Interpolate(currentFrame.Scale, currentFrame.Tangent, nextFrame.Scale, nextFrame.Tangent, amount, TransformationMode.Scale);

                    return new Transformation3d(translation, rotation, scale);
                }
            }
            return keyframes[currentKeyframe].Transformation;
        }

        /// <summary>
        /// Spline uses a Hermite curve for translation only and SmoothStep for rotation and scale;
        /// Normal interpolates linearly for all three; Smooth uses SmoothStep for all three.
        /// </summary>
        private Vector3 Interpolate(Vector3 from, Vector3 tangentFrom, Vector3 to, Vector3 tangentTo, float amount, TransformationMode mode)
        {
            if (this.type == AnimationType.Spline && mode == TransformationMode.Translation)
            {
                return Vector3.Hermite(from, tangentFrom, to, tangentTo, amount);
            }
            else if (this.type == AnimationType.Normal)
            {
                return Vector3.Lerp(from, to, amount);
            }

            return Vector3.SmoothStep(from, to, amount);
        }

        private enum TransformationMode
        {
            Translation = 0,
            Rotate = 1,
            Scale = 2
        }

        public enum AnimationType
        {
            Normal,
            Smooth,
            Spline
        }
    }
}
