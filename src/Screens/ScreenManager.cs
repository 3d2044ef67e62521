/*
 * Keeps a stack of screens in a list whose last entry is the top; each frame the shared Background
 * is updated and drawn first, then only the top screen. The host must call SetDevice and
 * LoadContent before adding screens or calling Update and Draw: Add passes screens the stored
 * ContentManager, Update and Draw use the Background that LoadContent creates, and Background.Draw
 * reads the device.
 */
using Microsoft.Xna.Framework;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using TarotExplorer.Configuration;
using TarotExplorer.Entities;

namespace TarotExplorer.Screens
{
    public static class ScreenManager
    {
        private static List<IScreen> screens;
        private static ContentManager content;
        private static GraphicsDevice graphicsDevice;
        private static Background background;

        public static Background Background { get { return background; } }

        static ScreenManager()
        {
            screens = new List<IScreen>();
        }

        public static void LoadContent(ContentManager contentManager)
        {
            content = contentManager;
            background = new Background();
            background.LoadContent(content);
        }

        public static void SetDevice(GraphicsDevice device)
        {
            graphicsDevice = device;
        }

        public static GraphicsDevice GetDevice()
        {
            return graphicsDevice;
        }

        public static void Add(IScreen screen)
        {
            // The screen loads its content before it becomes Top, so it is ready for its first
            // Update.
            screen.LoadContent(content);
            screens.Add(screen);
        }

        public static void RemoveAll()
        {
            screens.Clear();
        }

        private static void RemoveLast()
        {
            screens.RemoveAt(screens.Count - 1);
        }

        /// <summary>
        /// Returns null when no screens are on the stack.
        /// </summary>
        public static IScreen Top
        {
            get
            {
                if (screens.Count > 0)
                {
                    return screens[screens.Count - 1];
                }
                return null;
            }
        }

        public static void Update(GameTime gameTime)
        {
            background.Update(gameTime);
            Top.Update(gameTime);
        }

        public static void Draw(SpriteBatch spriteBatch)
        {
            background.Draw(spriteBatch);
            Top.Draw(spriteBatch);
        }

        internal static void AddAndRemove(IScreen screen)
        {
            Add(screen);
            // Because the new screen is added first, Count - 2 is the screen that was on top
            // before; e.g. [Loading] becomes [Loading, Start], then [Start]. At least one screen
            // must already be on the stack.
            screens.RemoveAt(screens.Count - 2);
        }
    }
}
