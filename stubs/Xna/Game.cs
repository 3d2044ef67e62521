// Stand-in for the XNA Framework 3.1 (the host's game loop): Run creates the device, runs
// Initialize (whose base runs LoadContent), then runs frames, Update then Draw, about 60 a second,
// until Exit. Nothing is rendered; the frames are traced (see Graphics.cs).
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Threading;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Microsoft.Xna.Framework
{
    public class GameTime
    {
        internal GameTime(TimeSpan elapsed)
        {
            ElapsedGameTime = elapsed;
        }

        public TimeSpan ElapsedGameTime { get; private set; }
    }

    public class GameComponent
    {
        public GameComponent(Game game) { }
    }

    public class GameComponentCollection : Collection<GameComponent> { }

    public class Game : IDisposable
    {
        internal GraphicsDeviceManager graphics;
        private bool exiting;
        private Stopwatch clock;
        private TimeSpan lastTick;

        public Game()
        {
            Content = new ContentManager();
            Components = new GameComponentCollection();
            IsFixedTimeStep = true;
            TargetElapsedTime = TimeSpan.FromTicks(TimeSpan.TicksPerSecond / 60);
        }

        public ContentManager Content { get; private set; }
        public GameComponentCollection Components { get; private set; }
        public GraphicsDevice GraphicsDevice { get; private set; }
        public bool IsFixedTimeStep { get; set; }
        public TimeSpan TargetElapsedTime { get; set; }
        /// <summary>
        /// Always true in this stub; in XNA it is false while the game's window is not the active
        /// one.
        /// </summary>
        public bool IsActive { get { return true; } }

        public void Run()
        {
            Start();
            while (!exiting)
            {
                TimeSpan frameStart = clock.Elapsed;
                Tick();
                TimeSpan left = TargetElapsedTime - (clock.Elapsed - frameStart);
                if (left > TimeSpan.Zero)
                {
                    Thread.Sleep(left);
                }
            }
        }

        /// <summary>
        /// What Run does before its first frame; tests call it, then run frames with Tick.
        /// </summary>
        internal void Start()
        {
            GraphicsDevice = graphics.CreateDevice();
            Initialize();
            clock = Stopwatch.StartNew();
        }

        /// <summary>
        /// Runs one frame: with IsFixedTimeStep it lasts TargetElapsedTime, else the real time
        /// since the last frame.
        /// </summary>
        public void Tick()
        {
            if (exiting)
            {
                return;
            }
            TimeSpan now = clock.Elapsed;
            // A frame that runs late still reports TargetElapsedTime here, and no extra Update
            // calls are made to catch up, as XNA does with a fixed time step.
            TimeSpan elapsed = IsFixedTimeStep ? TargetElapsedTime : now - lastTick;
            lastTick = now;
            Keyboard.NextFrame();
            GamePad.NextFrame();
            GameTime time = new GameTime(elapsed);
            Update(time);
            if (exiting)
            {
                return;
            }
            ScreenTrace.BeginFrame();
            Draw(time);
            ScreenTrace.EndFrame();
        }

        public void Exit()
        {
            exiting = true;
        }

        protected virtual void Initialize()
        {
            LoadContent();
        }

        protected virtual void LoadContent() { }
        protected virtual void UnloadContent() { }
        /// <summary>
        /// The base Update and Draw do nothing in this stub, so the entries in Components are never
        /// updated; in XNA the base methods run the game's components.
        /// </summary>
        protected virtual void Update(GameTime gameTime) { }
        protected virtual void Draw(GameTime gameTime) { }

        public void Dispose()
        {
            UnloadContent();
        }
    }

    public class GraphicsDeviceInformation
    {
        public PresentationParameters PresentationParameters { get; set; }
    }

    public class PreparingDeviceSettingsEventArgs : EventArgs
    {
        public PreparingDeviceSettingsEventArgs(GraphicsDeviceInformation information) { GraphicsDeviceInformation = information; }
        public GraphicsDeviceInformation GraphicsDeviceInformation { get; private set; }
    }

    public class GraphicsDeviceManager
    {
        public GraphicsDeviceManager(Game game)
        {
            game.graphics = this;
            PreferredBackBufferWidth = 800;
            PreferredBackBufferHeight = 600;
        }

        public int PreferredBackBufferWidth { get; set; }
        public int PreferredBackBufferHeight { get; set; }
        public bool IsFullScreen { get; set; }
        public event EventHandler<PreparingDeviceSettingsEventArgs> PreparingDeviceSettings;

        /// <summary>
        /// The preferred settings are read when the device is created, so there is nothing to apply.
        /// </summary>
        public void ApplyChanges() { }

        internal GraphicsDevice CreateDevice()
        {
            PresentationParameters parameters = new PresentationParameters();
            parameters.BackBufferWidth = PreferredBackBufferWidth;
            parameters.BackBufferHeight = PreferredBackBufferHeight;
            if (PreparingDeviceSettings != null)
            {
                GraphicsDeviceInformation information = new GraphicsDeviceInformation();
                information.PresentationParameters = parameters;
                PreparingDeviceSettings(this, new PreparingDeviceSettingsEventArgs(information));
            }
            return new GraphicsDevice(parameters);
        }
    }
}
