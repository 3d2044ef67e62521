/*
 * Keeps the graphics device given to SetDevice, which must come before any other call. Lets a
 * caller narrow that device's viewport to a rectangle, then put back the one saved by the most
 * recent SetViewport.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace TarotExplorer.Entities.Helpers
{
    /// <summary>
    /// Narrows the device's viewport for a while and puts the previous one back.
    /// </summary>
    public static class ViewportManager
    {
        private static GraphicsDevice device;
        private static Viewport previous;

        public static void SetDevice(GraphicsDevice graphicsDevice)
        {
            device = graphicsDevice;
        }

        public static Viewport GetViewport()
        {
            return device.Viewport;
        }

        public static void SetViewport(Rectangle rectangle)
        {
            previous = device.Viewport;
            // Viewport is a struct, so this edits a copy that keeps the previous MinDepth and
            // MaxDepth, then assigns it back to the device.
            Viewport viewport = previous;
            viewport.X = rectangle.X;
            viewport.Y = rectangle.Y;
            viewport.Width = rectangle.Width;
            viewport.Height = rectangle.Height;
            device.Viewport = viewport;
        }

        public static void RestoreViewport()
        {
            device.Viewport = previous;
        }
    }
}
