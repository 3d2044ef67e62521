using Microsoft.Xna.Framework;
using TarotExplorer.Entities.Helpers;

namespace TarotExplorer.Utils
{
    /// <summary>
    /// A 3D pose: translation, Euler rotation in degrees and scale. Tangent is read by the spline
    /// mode of Animation3d.
    /// </summary>
    public class Transformation3d
    {
        public Transformation3d()
            : this(Vector3.Zero, Vector3.Zero, new Vector3(1))
        {
        }

        public Transformation3d(Vector3 translate, Vector3 rotate, Vector3 scale)
        {
            Translate = translate;
            Rotate = rotate;
            Scale = scale;
        }

        public Vector3 Translate { get; set; }

        public Vector3 Rotate { get; set; }

        public Vector3 Scale { get; set; }

        public Vector3 Tangent { get; set; }

        /// <summary>
        /// Scale, then rotation (roll about Z, pitch about X, yaw about Y), then translation. Setting
        /// it decomposes the matrix back into the three parts.
        /// </summary>
        public Matrix Matrix
        {
            get
            {
                return Matrix.CreateScale(Scale) *
                    Matrix.CreateFromYawPitchRoll(MathHelper.ToRadians(Rotate.Y), MathHelper.ToRadians(Rotate.X), MathHelper.ToRadians(Rotate.Z)) *
                    Matrix.CreateTranslation(Translate);
            }
            set
            {
                Vector3 scale;
                Quaternion rotation;
                Vector3 translation;
                value.Decompose(out scale, out rotation, out translation);
                Vector3 euler = QuaternionHelper.QuaternionToEuler(rotation);
                Translate = translation;
                Rotate = new Vector3(MathHelper.ToDegrees(euler.X), MathHelper.ToDegrees(euler.Y), MathHelper.ToDegrees(euler.Z));
                Scale = scale;
            }
        }

        public Transformation3d Clone()
        {
            Transformation3d clone = new Transformation3d(Translate, Rotate, Scale);
            clone.Tangent = Tangent;
            return clone;
        }
    }
}
