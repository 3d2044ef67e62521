/*
 * Keyboard-driven camera that moves by a fixed 0.1 units per Update call for each held key, with
 * no scaling by frame time. B and M move along X and H and N move along Z, then re-aim the target
 * at a fixed offset so the viewing direction stays the same. A and Z change only the height and
 * leave the target in place, so the camera tilts toward it.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using TarotExplorer.Utils.Inputs;

namespace TarotExplorer.Entities.Cameras
{
    public class FreeCamera : Camera
    {
        #region constructors

        public FreeCamera(String name, Single aspectRatio) : base(name, aspectRatio) { }

        #endregion

        #region public methods

        public override void Update(GameTime time)
        {
            if (KeyboardInput.IsKeyDown(Keys.B))
            {
                Position = new Vector3(Position.X + 0.1f, Position.Y, Position.Z);
                // Assigning Position already re-aimed at the old target, and this line re-aims at
                // the offset. For example, B pressed at the origin gives position (0.1,0,0) and
                // target (0.1,-90,100).
                Target = Position + new Vector3(0, -90, 100);
            }
            if (KeyboardInput.IsKeyDown(Keys.M))
            {
                Position = new Vector3(Position.X - 0.1f, Position.Y, Position.Z);
                Target = Position + new Vector3(0, -90, 100);
            }
            if (KeyboardInput.IsKeyDown(Keys.H))
            {
                Position = new Vector3(Position.X, Position.Y, Position.Z + 0.1f);
                Target = Position + new Vector3(0, -90, 100);
            }
            if (KeyboardInput.IsKeyDown(Keys.N))
            {
                Position = new Vector3(Position.X, Position.Y, Position.Z - 0.1f);
                Target = Position + new Vector3(0, -90, 100);
            }
            if (KeyboardInput.IsKeyDown(Keys.A))
            {
                // The target is not moved here, so raising the camera steepens its downward angle.
                Position = new Vector3(Position.X, Position.Y + 0.1f, Position.Z);
            }
            if (KeyboardInput.IsKeyDown(Keys.Z))
            {
                Position = new Vector3(Position.X, Position.Y - 0.1f, Position.Z);
            }
        }

        #endregion
    }
}
