/*
 * Converts a rotation quaternion into Euler-style angles, pitch in X, yaw in Y and roll in Z.
 * QuaternionToEuler rotates the forward and up axes by the quaternion, AngleTo derives pitch and
 * yaw from where forward points, and roll comes from the up axis once yaw and pitch are undone.
 * ArcTanAngle is the quadrant-aware arctangent both rely on.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;

namespace TarotExplorer.Entities.Helpers
{
    class QuaternionHelper
    {
        /// <summary>
        /// Returns the angle of the point (X, Y) in -Pi..Pi; for X &lt; 0 and Y = 0 the quadrant 3
        /// branch gives -Pi.
        /// </summary>
        public static float ArcTanAngle(float X, float Y)
        {
            // With X at zero the result depends only on the sign of Y: a positive Y gives +Pi/2,
            // and any other Y, including 0, gives -Pi/2.
            if (X == 0)  // special cases
            {
                if (Y > 0)
                    return MathHelper.PiOver2;
                else
                    return -MathHelper.PiOver2;
            }
            else
                if (X > 0)               // quadrants 1 and 4
                return (float)Math.Atan(Y / X);

            else                         // quadrants 2 and 3
                if (X < 0)
                    if (Y > 0)           // quadrant 2
                        return (float)Math.Atan(Y / X) + (float)Math.PI;
                    else                  // quadrant 3
                        return (float)Math.Atan(Y / X) - (float)Math.PI;

                else
                    return 0;
        }


        public static Vector3 AngleTo(Vector3 from, Vector3 location)
        {
            Vector3 angle = new Vector3();

            Vector3 v3 = Vector3.Normalize(location - from);

            // Pitch is the arcsine of the normalised direction's Y, so it stays within
            // -Pi/2..Pi/2; yaw uses -Z and -X so that Vector3.Forward, (0, 0, -1), gives
            // ArcTanAngle(1, 0) = 0.
            angle.X = (float)Math.Asin(v3.Y);
            angle.Y = ArcTanAngle(-v3.Z, -v3.X);

            return angle;
        }

        public static Vector3 QuaternionToEuler(Quaternion rotation)
        {

            Vector3 forward = Vector3.Transform(Vector3.Forward, rotation);
            Vector3 up = Vector3.Transform(Vector3.Up, rotation);

            Vector3 rot = AngleTo(Vector3.Zero, forward);

            // The comparison is exact, so only a forward axis pointing straight up or down takes
            // these branches; there yaw and roll cannot be told apart, so yaw is read from the up
            // axis and roll is set to 0.
            if (rot.X == MathHelper.PiOver2)
            {

                rot.Y = ArcTanAngle(up.Z, up.X);
                rot.Z = 0;

            }
            else if (rot.X == -MathHelper.PiOver2)
            {

                rot.Y = ArcTanAngle(-up.Z, -up.X);
                rot.Z = 0;

            }
            else
            {

                // Undoing yaw and then pitch leaves up rotated only by roll, whose angle its Y and
                // X then give.
                up = Vector3.Transform(up, Matrix.CreateRotationY(-rot.Y));
                up = Vector3.Transform(up, Matrix.CreateRotationX(-rot.X));

                rot.Z = ArcTanAngle(up.Y, -up.X);
            }

            return rot;
        }
    }
}
