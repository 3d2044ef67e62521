/*
 * Wraps a texture region with a tint and an origin point and draws it through SpriteBatch.
 * Overloads take rotation in degrees, scale, alpha, or a MotionAnimation's current values. Center
 * is passed as the origin, so it is the pixel of the region placed at the given position and the
 * point that rotation and scale turn about.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace TarotExplorer.Utils
{
    public class Sprite
    {
        private Rectangle source;
        private Texture2D texture;
        private Color color;

        public Point Center { get; set; }

        public Color Color
        {
            get { return color; }
            set { color = value; }
        }

        public int Width
        {
            get { return source.Width; }
        }

        public int Height
        {
            get { return source.Height; }
        }

        /// <summary>
        /// Every other constructor ends here, giving a white tint and a zero center unless a center
        /// is supplied.
        /// </summary>
        public Sprite(Rectangle source, Texture2D tex)
        {
            this.source = source;
            this.texture = tex;
            this.color = Color.White;
            this.Center = Point.Zero;
        }

        public Sprite(Rectangle source, Texture2D tex, Point center)
            : this(source, tex)
        {
            this.Center = center;
        }

        /// <summary>
        /// Uses the whole texture as the source region.
        /// </summary>
        public Sprite(Texture2D tex, Point center)
            : this(new Rectangle(0, 0, tex.Width, tex.Height), tex, center)
        {
            
        }

        public Sprite(Texture2D tex)
            : this(new Rectangle(0, 0, tex.Width, tex.Height), tex)
        {
            
        }

        public void Draw(SpriteBatch spriteBatch, Point position)
        {
            // The destination rectangle keeps the source size, so this overload never scales.
            spriteBatch.Draw(texture, new Rectangle(position.X, position.Y, source.Width, source.Height), source, color, 0, new Vector2(Center.X, Center.Y), SpriteEffects.None, 0);
        }

        public void Draw(SpriteBatch spriteBatch, Point position, float rotation)
        {
            // Rotation arrives in degrees and is converted to radians for SpriteBatch.
            spriteBatch.Draw(texture, new Rectangle(position.X, position.Y, source.Width, source.Height), source, color, MathHelper.ToRadians(rotation), new Vector2(Center.X, Center.Y), SpriteEffects.None, 0);
        }

        public void Draw(SpriteBatch spriteBatch, Point position, float rotation, float scale)
        {
            spriteBatch.Draw(texture, new Vector2(position.X, position.Y), source, color, MathHelper.ToRadians(rotation), new Vector2(Center.X, Center.Y), scale, SpriteEffects.None, 0);
        }

        public void Draw(SpriteBatch spriteBatch, Point position, float rotation, float scale, byte alpha)
        {
            // Keeps the tint's RGB and replaces only its alpha with the given byte.
            spriteBatch.Draw(texture, new Vector2(position.X, position.Y), source, new Color(color.R, color.G, color.B, alpha), MathHelper.ToRadians(rotation), new Vector2(Center.X, Center.Y), scale, SpriteEffects.None, 0);
        }

        public void Draw(SpriteBatch spriteBatch, MotionAnimation animation)
        {
            // Draws nothing when no animation is given.
            if (animation != null)
            {
                Draw(spriteBatch, animation.CurrentTransformation.Position, animation.CurrentTransformation.Rotation, animation.CurrentTransformation.Scale, animation.CurrentTransformation.Alpha);
            }
        }

        public void DrawScaled(SpriteBatch spriteBatch, Rectangle destination)
        {
            // Stretches the source into the destination, ignoring Center and rotation.
            spriteBatch.Draw(texture, destination, source, color);
        }
    }
}
