/*
 * Draws a spread position as a small card model with its own texture, blended so that it brightens
 * the scene behind it. LoadContent must run before drawing, because it sets the model and textures
 * that the base drawing uses.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

using TarotExplorer.Screens;

namespace TarotExplorer.Entities.Models
{
    public class Spot : BaseObject
    {
        private Texture2D empty;

        public Spot()
            : base()
        {
            ObjectTransformation.Rotate = Vector3.Zero;
            // The card model is drawn at a twentieth of its size.
            ObjectTransformation.Scale = new Vector3(0.05f);
        }

        public void LoadContent(ContentManager content)
        {
            BaseModel = content.Load<Model>("models/cards/card");
            Texture = content.Load<Texture2D>("models/spot_texture");
            empty = content.Load<Texture2D>("models/cards/empty");
        }

        protected override Texture2D GetTexture(ModelMesh mesh, BasicEffect effect)
        {
            if (Texture != null && mesh == BaseModel.Meshes[0])
                return Texture;
            else
                return this.Texture;
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
        }

        public override void Draw()
        {
            if (Visible)
            {
                // Source One with destination InverseSourceColor gives src + dst × (1 − src), so
                // black parts of the spot leave the scene unchanged and bright parts lighten it.
                ScreenManager.GetDevice().RenderState.AlphaBlendEnable = true;
                ScreenManager.GetDevice().RenderState.SourceBlend = Blend.One;
                ScreenManager.GetDevice().RenderState.DestinationBlend = Blend.InverseSourceColor;

                Effect.Alpha = 0;
                Effect.DiffuseColor = new Vector3(1f, 1f, 1f);
                base.Draw();
                Effect.Alpha = 1f;

                // Standard alpha blending is set back for whatever draws next.
                ScreenManager.GetDevice().RenderState.AlphaBlendEnable = true;
                ScreenManager.GetDevice().RenderState.SourceBlend = Blend.SourceAlpha;
                ScreenManager.GetDevice().RenderState.DestinationBlend = Blend.InverseSourceAlpha;
            }
        }
    }
}
