namespace TarotExplorer.Utils
{
    /// <summary>
    /// One frame of a motion animation: the pose plus how long it lasts.
    /// </summary>
    public class MotionFrame : IFrame
    {
        public Transformation Transformation { get; set; }

        public int Milliseconds { get; set; }

        public MotionFrame(Transformation transformation, int milliseconds)
        {
            this.Transformation = transformation;
            this.Milliseconds = milliseconds;
        }
    }
}
