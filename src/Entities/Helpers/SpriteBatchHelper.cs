/*
 * Lets 3D models be drawn in the middle of a SpriteBatch pass by ending the batch before them.
 * Afterwards it restarts the batch with alpha blending, deferred sorting and saved render state.
 */
using Microsoft.Xna.Framework.Graphics;

namespace TarotExplorer.Entities.Helpers
{
    class SpriteBatchHelper
    {
        public static void BeginDraw3d(SpriteBatch spriteBatch)
        {
            spriteBatch.End();
        }

        public static void EndDraw3d(SpriteBatch spriteBatch)
        {
            spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.SaveState);
        }
    }
}
