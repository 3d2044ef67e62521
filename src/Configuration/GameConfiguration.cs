/*
 * Holds the deck size, 78, used to size both actions' card loops.
 */
namespace TarotExplorer.Configuration
{
    class GameConfiguration
    {
        public const int maxCards = 78;

        public GameConfiguration()
        {
        }
    }
}
