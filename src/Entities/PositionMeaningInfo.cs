/*
 * Plain data holder pairing a title with its text.
 */
namespace TarotExplorer.Entities
{
    public class PositionMeaningInfo
    {
        public string Title { get; set; }
        public string Text { get; set; }
    }
}
