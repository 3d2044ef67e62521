namespace TarotExplorer
{
#if WINDOWS || XBOX
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main(string[] args)
        {
            using (TarotExplorerGame game = new TarotExplorerGame())
            {
                game.Run();
            }
        }
    }
#endif
}
