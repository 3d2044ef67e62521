/*
 * Shared screen size in pixels, 1280 by 720 unless reassigned; the half-size properties use
 * integer division, so a width of 1281 gives 640.
 */
namespace TarotExplorer.Configuration
{
    public static class ScreenConfiguration
    {
        public static int Width = 1280;
        public static int Height = 720;

        public static int WidthDiv2{ get { return Width / 2; } }
        public static int HeightDiv2 { get { return Height / 2; } }
    }
}
