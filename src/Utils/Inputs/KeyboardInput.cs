using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace TarotExplorer.Utils.Inputs
{
    /// <summary>
    /// Handles keyboard input.
    /// </summary>
    public class KeyboardInput
    {
        private static KeyboardState lastKeyState;
        private static KeyboardState currentKeyState;

        /// <summary>
        /// Updates the state of the keyboard by polling.
        /// </summary>
        public static void Update(GameTime gameTime)
        {
            lastKeyState = currentKeyState;
            currentKeyState = Keyboard.GetState();
        }

        /// <summary>
        /// True only on the single update where the key goes from up to down.
        /// </summary>
        public static bool IsKeyPressed(Keys key)
        {
            return lastKeyState.IsKeyUp(key) && currentKeyState.IsKeyDown(key);
        }

        public static bool IsKeyDown(Keys key)
        {
            return currentKeyState.IsKeyDown(key);
        }
    }
}
