/*
 * Holds a 2D pose in four settable properties. Each shorter constructor hands its arguments to the
 * next longer one, which fills in the missing values, so new Transformation(p) gives position p,
 * rotation 0, scale 1 and alpha 255: an unrotated, unscaled, fully opaque pose.
 */
using Microsoft.Xna.Framework;

namespace TarotExplorer.Utils
{
    /// <summary>
    /// A 2D pose: position in pixels, rotation in degrees, scale and alpha.
    /// </summary>
    public class Transformation
    {
        public Transformation()
            : this(Point.Zero)
        {
        }

        public Transformation(Point position)
            : this(position, 0)
        {
        }

        public Transformation(Point position, float rotation)
            : this(position, rotation, 1)
        {
        }

        public Transformation(Point position, float rotation, float scale)
            : this(position, rotation, scale, 255)
        {
        }

        public Transformation(Point position, float rotation, float scale, byte alpha)
        {
            Position = position;
            Rotation = rotation;
            Scale = scale;
            Alpha = alpha;
        }

        public Point Position { get; set; }

        public float Rotation { get; set; }

        public float Scale { get; set; }

        public byte Alpha { get; set; }
    }
}
