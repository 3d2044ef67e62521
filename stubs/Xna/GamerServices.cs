// Stand-in for the XNA Framework 3.1 (gamer services): no store and no sign-in. The store answers
// unpaid: IsTrialMode is true, and only a test's own call can change it.
using System;

namespace Microsoft.Xna.Framework.GamerServices
{
    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game) : base(game) { }
    }

    public class GamerPrivilegeException : Exception
    {
        public GamerPrivilegeException(string message) : base(message) { }
    }

    public static class Guide
    {
        static Guide()
        {
            IsTrialMode = true;
        }

        public static bool IsTrialMode { get; internal set; }

        /// <summary>
        /// Refuses, as for a player with no right to buy.
        /// </summary>
        public static void ShowMarketplace(PlayerIndex player)
        {
            Graphics.ScreenTrace.Say("guide: ShowMarketplace " + player + " refused");
            throw new GamerPrivilegeException("This player may not buy from the marketplace.");
        }

        public static void ShowSignIn(int paneCount, bool onlineOnly)
        {
            Graphics.ScreenTrace.Say("guide: ShowSignIn");
        }
    }
}
