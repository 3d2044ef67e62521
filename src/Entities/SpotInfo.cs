/*
 * Holds one spread position as X, Y, Z plus a Y-axis rotation, later scaled into a card's local
 * transform.
 */
using TarotExplorer.Entities.Models;

namespace TarotExplorer.Entities
{
    public class SpotInfo
    {
        public SpotInfo(float x, float y, float z, float rotY)
        {
            X = x;
            Y = y;
            Z = z;
            RotY = rotY;
        }

        public float X { get; set; }
        public float Y { get; set; }
        public float Z { get; set; }
        public float RotY { get; set; }
    }
}
