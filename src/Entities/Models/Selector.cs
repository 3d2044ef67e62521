using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using TarotExplorer.Entities.Cameras;
using TarotExplorer.Utils;

namespace TarotExplorer.Entities.Models
{
    /// <summary>
    /// Marks the reading's selected card, drawn in screen space over a point in 3D space.
    /// </summary>
    public class Selector
    {
        Sprite sprite;
        Point position;
        MotionAnimation animation;

        public void LoadContent(ContentManager content)
        {
            sprite = new Sprite(content.Load<Texture2D>("graphics/reading_selector"), new Point(64, 64));
        }

        /// <summary>
        /// Puts the selector over the point at once, or slides it there over 200 ms from where it is
        /// drawn now when animate is true.
        /// </summary>
        public void SetPosition(Vector3 worldPosition, bool animate)
        {
            Vector3 viewCoord = CameraManager.ActiveCamera.GetPosition(worldPosition);
            Point target = new Point((int)viewCoord.X, (int)viewCoord.Y);
            if (animate)
            {
                animation = new MotionAnimation();
                animation.Add(new MotionFrame(new Transformation(CurrentPosition()), 200));
                animation.Add(new MotionFrame(new Transformation(target), 0));
                animation.Loop = false;
                animation.Play();
            }
            position = target;
        }

        public void Update(GameTime gameTime)
        {
            if (animation != null)
            {
                animation.Update(gameTime);
            }
        }

        /// <summary>
        /// Needs an open sprite batch.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch)
        {
            sprite.Draw(spriteBatch, CurrentPosition());
        }

        private Point CurrentPosition()
        {
            // While sliding, the slide's position is drawn; afterwards the point's own.
            if (animation != null && animation.IsPlaying)
            {
                return animation.CurrentTransformation.Position;
            }
            return position;
        }
    }
}
