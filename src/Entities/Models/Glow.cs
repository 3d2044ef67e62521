/*
 * Draws a spark sprite over a 3D point. SetPosition projects the point through the active camera
 * into a screen position and a depth-based scale. Show starts a one-shot animation that supplies
 * rotation and alpha, and the glow hides itself when that animation finishes. LoadContent must run
 * before Draw. Show must also run before Draw is called with Visible true, because Draw reads the
 * animation without a null check.
 */
using Microsoft.Xna.Framework.Graphics;
using TarotExplorer.Utils;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework;
using TarotExplorer.Entities.Cameras;

namespace TarotExplorer.Entities.Models
{
    public class Glow
    {
        /// <summary>
        /// Null until the first Show call, which Update allows for. Each Show call builds a new
        /// one.
        /// </summary>
        MotionAnimation animation;
        Sprite sprite;
        Point position;
        float scale;

        public bool Visible
        {
            get;
            set;
        }

        public Glow()
        {
            this.Visible = false;
        }

        public void LoadContent(ContentManager content)
        {
            // The center (89, 89) becomes the draw origin, so the sprite rotates and scales about
            // that point.
            sprite = new Sprite(content.Load<Texture2D>("graphics/card_sparks"), new Point(89, 89));
        }

        public void Update(GameTime gameTime)
        {
            if (animation != null)
            {
                animation.Update(gameTime);
            }
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            if (Visible)
            {
                sprite.Draw(spriteBatch, position, animation.CurrentTransformation.Rotation, scale, animation.CurrentTransformation.Alpha);
            }
        }

        public void SetPosition(Vector3 pos)
        {
            Vector3 viewCoord = CameraManager.ActiveCamera.GetPosition(pos);
            position.X = (int)viewCoord.X;
            position.Y = (int)viewCoord.Y;
            // Scale shrinks with distance in front of the camera: a diff of 26 gives 13 / 26 =
            // 0.5, and a diff of 13 gives 1.
            float diff = pos.Z - CameraManager.ActiveCamera.Position.Z;
            if (diff > 0)
            {
                scale = 1 / (diff / 13);
            }
            else if (pos.Z < 0)
            {
                scale = 1 * -(diff / 13);
            }
            else
            {
                scale = 1;
            }
        }

        void animation_Finished()
        {
            this.Visible = false;
        }

        public void Show()
        {
            Visible = true;
            animation = new MotionAnimation();
            animation.Add(new MotionFrame(new Transformation(Point.Zero, 0,1,0), 300));
            animation.Add(new MotionFrame(new Transformation(Point.Zero, 30, 1, 255), 200));
            animation.Add(new MotionFrame(new Transformation(Point.Zero, 50, 1, 255), 300));
            animation.Add(new MotionFrame(new Transformation(Point.Zero, 80, 1, 0), 0));
            animation.Loop = false;
            // Each Show subscribes on a fresh animation, so the handler is attached once per
            // animation and a later Show replays the glow from its start.
            animation.Finished += new Animation.FinishedDelegate(animation_Finished);
            animation.Play();
        }
    }
}
