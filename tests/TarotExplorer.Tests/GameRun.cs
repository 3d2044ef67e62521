using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using TarotExplorer.Screens;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TarotExplorer.Tests
{
    /// <summary>
    /// A game started as Program.Main starts it, run frame by frame on the test's clock: every
    /// frame lasts the stand-in's TargetElapsedTime, 1/60 s. Disposing ends it as the program ends.
    /// </summary>
    sealed class GameRun : IDisposable
    {
        private readonly TextWriter console = Console.Out;
        private readonly StringWriter output = new StringWriter();

        internal readonly TarotExplorerGame Game;

        internal GameRun(bool toTitle = true)
        {
            // The game reads Config\ beside the program, as the README starts it.
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            Console.SetOut(TextWriter.Synchronized(output));
            Game = new TarotExplorerGame();
            Game.IsFixedTimeStep = true;
            Game.Start();
            if (toTitle)
            {
                Until(() => ScreenManager.Top is StartScreen);
                Tick();
            }
        }

        /// <summary>
        /// What the last frame drew, in the stand-in's record.
        /// </summary>
        internal string Frame { get { return ScreenTrace.LastFrame; } }

        /// <summary>
        /// Every line printed since the start: frames, sounds, music and the Guide.
        /// </summary>
        internal string Output { get { return output.ToString(); } }

        internal void Tick(int frames = 1)
        {
            for (int i = 0; i < frames; i++)
            {
                Game.Tick();
            }
        }

        internal void Seconds(double seconds)
        {
            Tick((int)Math.Ceiling(seconds * 60));
        }

        internal void Press(Keys key)
        {
            Keyboard.Press(key);
            Tick(2);
        }

        internal void Press(Buttons button, PlayerIndex pad = PlayerIndex.One)
        {
            GamePad.Press(pad, button);
            Tick(2);
        }

        /// <summary>
        /// Runs frames until done, for what a thread of the game does in real time.
        /// </summary>
        internal void Until(Func<bool> done, int seconds = 10)
        {
            Stopwatch clock = Stopwatch.StartNew();
            while (!done())
            {
                Assert.True(clock.Elapsed.TotalSeconds < seconds, "timed out");
                Game.Tick();
                Thread.Sleep(1);
            }
        }

        internal T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(owner);
        }

        public void Dispose()
        {
            if (ScreenManager.Top != null)
            {
                ScreenManager.Add(new Ending());
                Game.Tick();
            }
            Assert.True(Field<Thread>(Game, "musicThread").Join(5000), "the music thread outlived the game");
            Game.Dispose();
            Console.SetOut(console);
        }

        /// <summary>
        /// Empties the screen stack from its update, as the quit popup does.
        /// </summary>
        class Ending : IScreen
        {
            public void Draw(SpriteBatch spriteBatch) { }
            public void Update(GameTime gameTime) { ScreenManager.RemoveAll(); }
            public void LoadContent(ContentManager content) { }
        }
    }
}
