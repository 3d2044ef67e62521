/*
 * Contract for an animation frame that carries a settable duration in milliseconds.
 */
namespace TarotExplorer.Utils
{
    public interface IFrame
    {
        int Milliseconds { get; set; }
    }
}
