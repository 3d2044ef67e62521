/*
 * Polls all four gamepads and keeps each one's previous and current state, so a fresh press can be
 * told apart from a held button. Update must run once per frame before any query, because each
 * call shifts current into last. The overloads without a player index ask all four pads.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace TarotExplorer.Utils.Inputs
{
    /// <summary>
    /// Handles gamepad input.
    /// </summary>
    public class GamePadInput
    {
        private static GamePadState[] lastState = new GamePadState[4];
        private static GamePadState[] currentState = new GamePadState[4];
        private static double elapsedTimeFromCycle = 0;
        private const int cycle = 0;

        /// <summary>
        /// Updates the state of the gamepads by polling.
        /// </summary>
        public static void Update(GameTime gameTime)
        {            
            Update(0);
            Update(1);
            Update(2);
            Update(3);   
        }

        private static void Update(int playerIndex)
        {
            // Shifting before polling makes lastState the previous frame's state; a second Update
            // in the same frame would make both equal and hide presses.
            lastState[playerIndex] = currentState[playerIndex];
            currentState[playerIndex] = GamePad.GetState((PlayerIndex)playerIndex);
        }

        /// <summary>
        /// Checks if a button was pressed during this update.
        /// </summary>
        public static bool IsButtonPressed(Buttons button, int playerIndex)
        {
          
            // A press counts only on the frame the button goes from up to down; while it is held,
            // this returns false.
            Boolean pressed = (lastState[playerIndex].IsButtonUp(button) && currentState[playerIndex].IsButtonDown(button));

            // Resets the shared timer on any press, though nothing reads it.
            if(pressed)
                elapsedTimeFromCycle = 0;

            return (pressed);
            
        }

        public static bool IsButtonPressed(Buttons button)
        {
             // Stops at the first pad that reports a press.
             return  IsButtonPressed(button, 0) || 
                     IsButtonPressed(button, 1) || 
                     IsButtonPressed(button, 2) || 
                     IsButtonPressed(button, 3);
        }


        public static bool IsButtonDown(Buttons button, int playerIndex)
        {
           return currentState[playerIndex].IsButtonDown(button);
            
        }
        public static bool IsButtonDown(Buttons button)
        {
            return IsButtonDown(button, 0) ||
                    IsButtonDown(button, 1) ||
                    IsButtonDown(button, 2) ||
                    IsButtonDown(button, 3);       
        }

        public static bool IsButtonUp(Buttons button, int playerIndex)
        {
            return currentState[playerIndex].IsButtonUp(button);
        }

        public static bool IsButtonUp(Buttons button)
        {
            // True when any single pad has the button up, and a disconnected pad reports no
            // buttons pressed, so with fewer than four pads this is nearly always true.
            return IsButtonUp(button, 0) ||
                    IsButtonUp(button, 1) ||
                    IsButtonUp(button, 2) ||
                    IsButtonUp(button, 3);
        }

        public static void Vibrate(int playerIndex, float leftMotor, float rightMotor)
        {
            GamePad.SetVibration((PlayerIndex)playerIndex, leftMotor, rightMotor);
        }


    }
}
