// Stand-in for the XNA Framework 3.1 (input): the keyboard is the terminal that runs the game,
// each typed key down for one frame; no pad is connected, so every button is up.
using System;
using System.Collections.Generic;
using System.Threading;

namespace Microsoft.Xna.Framework.Input
{
    /// <summary>
    /// Only these keys are defined here, a subset of XNA's Keys, which covers the whole keyboard
    /// with the same values.
    /// </summary>
    public enum Keys
    {
        Enter = 13, Escape = 27, Space = 32, Left = 37, Up = 38, Right = 39, Down = 40,
        A = 65, B = 66, C = 67, H = 72, M = 77, N = 78, Y = 89, Z = 90
    }

    [Flags]
    public enum Buttons
    {
        DPadUp = 1, DPadDown = 2, DPadLeft = 4, DPadRight = 8, Start = 16, Back = 32,
        LeftShoulder = 256, RightShoulder = 512, A = 4096, B = 8192, X = 16384, Y = 32768,
        LeftThumbstickLeft = 1 << 21, RightTrigger = 1 << 22, LeftTrigger = 1 << 23,
        RightThumbstickUp = 1 << 24, RightThumbstickDown = 1 << 25,
        LeftThumbstickRight = 1 << 30
    }

    /// <summary>
    /// What is down in each frame: a press is down for its frames, then up for one.
    /// </summary>
    internal class Presses<T>
    {
        private Queue<T> frames = new Queue<T>();
        private T none;

        internal Presses(T none) { this.none = none; }

        internal T Current { get; private set; }

        internal void Press(T down, int downFrames)
        {
            lock (frames)
            {
                for (int i = 0; i < downFrames; i++)
                {
                    frames.Enqueue(down);
                }
                frames.Enqueue(none);
            }
        }

        internal void NextFrame()
        {
            lock (frames)
            {
                Current = frames.Count > 0 ? frames.Dequeue() : none;
            }
        }
    }

    public struct KeyboardState
    {
        private Keys[] down;

        public KeyboardState(params Keys[] keys) { down = keys; }

        public bool IsKeyDown(Keys key) { return down != null && Array.IndexOf(down, key) >= 0; }
        public bool IsKeyUp(Keys key) { return !IsKeyDown(key); }
    }

    public static class Keyboard
    {
        private static Presses<Keys[]> presses = new Presses<Keys[]>(new Keys[0]);
        private static Thread reader;

        /// <summary>
        /// The state changes only when NextFrame runs, whereas XNA reads the keyboard anew at each
        /// call.
        /// </summary>
        public static KeyboardState GetState() { return new KeyboardState(presses.Current); }

        internal static void Press(params Keys[] keys) { presses.Press(keys, 1); }

        internal static void Hold(int frames, params Keys[] keys) { presses.Press(keys, frames); }

        internal static void NextFrame()
        {
            if (reader == null && !Console.IsInputRedirected)
            {
                // A background thread, so the process ends when the game does.
                reader = new Thread(ReadTerminal);
                reader.IsBackground = true;
                reader.Start();
            }
            presses.NextFrame();
        }

        private static void ReadTerminal()
        {
            while (true)
            {
                // ConsoleKey and Keys share their values for the keys that the game reads.
                Press((Keys)Console.ReadKey(true).Key);
            }
        }
    }

    public struct GamePadState
    {
        private Buttons down;

        internal GamePadState(Buttons down) { this.down = down; }

        public bool IsButtonDown(Buttons button) { return (down & button) == button; }
        public bool IsButtonUp(Buttons button) { return !IsButtonDown(button); }
    }

    public static class GamePad
    {
        private static Presses<Buttons>[] pads = { new Presses<Buttons>(0), new Presses<Buttons>(0), new Presses<Buttons>(0), new Presses<Buttons>(0) };

        public static GamePadState GetState(PlayerIndex playerIndex) { return new GamePadState(pads[(int)playerIndex].Current); }

        /// <summary>
        /// Does nothing here; in XNA it sets the speed of the pad's two vibration motors.
        /// </summary>
        public static void SetVibration(PlayerIndex playerIndex, float leftMotor, float rightMotor) { }

        internal static void Press(PlayerIndex playerIndex, Buttons buttons) { pads[(int)playerIndex].Press(buttons, 1); }

        internal static void NextFrame()
        {
            foreach (Presses<Buttons> pad in pads)
            {
                pad.NextFrame();
            }
        }
    }
}
