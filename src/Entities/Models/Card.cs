/*
 * 3D tarot card model. The first mesh shows the card's face texture and the other meshes show a
 * shared back texture; selecting the card tints its diffuse color red. LoadContent must come
 * before LoadTexture, which uses the stored content manager and Info.Index.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using TarotExplorer.Screens;

namespace TarotExplorer.Entities.Models
{
    public class Card : BaseObject
    {
        public Card(CardInfo info)
            : base()
        {
            // Inverted cards keep Y at 0 and others turn 180, so one model shows either
            // orientation. A null info counts as not inverted.
            ObjectTransformation.Rotate = new Vector3(0, info != null && info.IsInverted ? 0 : 180, 0);
            ObjectTransformation.Scale = new Vector3(.05f);
            Transformation.Translate = Vector3.Zero;
            Info = info;
            LightingEnabled = true;
        }

        Texture2D backTexture;
        public CardInfo Info { get; set; }
        bool selected;
        public bool Selected
        {
            get { return selected; }
            set
            {
                selected = value;
                if (!selected)
                {
                    Effect.DiffuseColor = new Vector3(1, 1, 1);
                }
                else
                {
                    Effect.DiffuseColor = new Vector3(1, 0, 0);
                }
            }
        }

        public void LoadContent(ContentManager content)
        {
            BaseModel = content.Load<Model>("models/cards/card");
            backTexture = content.Load<Texture2D>("models/cards/back");
            Selected = false;
            this.content = content;
        }

        protected override Texture2D GetTexture(ModelMesh mesh, BasicEffect effect)
        {
            // The face goes only on the first mesh. Until LoadTexture runs, every mesh shows the
            // back.
            if (Texture != null && mesh == BaseModel.Meshes[0])
            {
                return Texture;
            }
            return backTexture;
        }

        ContentManager content;
        public void LoadTexture()
        {
            // Face textures are numbered from 1, so Index 0 loads "models/cards/1".
            Texture = this.content.Load<Texture2D>("models/cards/" + (Info.Index + 1));
        }

        public override void Draw()
        {
            // Standard alpha blending lets the texture's transparent parts show through. A
            // negative mip bias of -.8 picks sharper mip levels.
            ScreenManager.GetDevice().RenderState.AlphaBlendEnable = true;
            ScreenManager.GetDevice().RenderState.SourceBlend = Blend.SourceAlpha;
            ScreenManager.GetDevice().RenderState.DestinationBlend = Blend.InverseSourceAlpha;

            ScreenManager.GetDevice().SamplerStates[0].MipMapLevelOfDetailBias = -.8f;
            base.Draw();
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
        }
    }
}
