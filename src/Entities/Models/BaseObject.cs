using System;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using TarotExplorer.Entities.Cameras;
using TarotExplorer.Screens;
using TarotExplorer.Utils;

namespace TarotExplorer.Entities.Models
{
    public abstract class BaseObject
    {
        #region private fields

        // the transformation of the model and any animation.
        private Transformation3d objectTransformation;
        private Transformation3d transformation;
        private Animation3d animation;
        private Boolean shadows;
        private Boolean lightingEnabled;

        // underlying base model and its texture
        private Model baseModel;
        private BasicEffect effect;
        #endregion

        #region properties

        public Boolean Visible { get; set; }

        public BaseObject Parent { get; set; }

        /// <summary>
        /// The transformation shall be applied to the model before it gets translated/rotated/...
        /// This is useful for direction models, to not always having to choose the correct starting position.
        /// </summary>
        public Transformation3d ObjectTransformation
        {
            get { return objectTransformation; }
            set { objectTransformation = value; }
        }

        /// <summary>
        /// The transformation of the model.
        /// </summary>
        public Transformation3d Transformation
        {
            get { return transformation; }
            set { transformation = value; }
        }

        /// <summary>
        /// Animation applied to the object.
        /// </summary>
        public Animation3d Animation
        {
            get { return animation; }
            set { animation = value; }
        }

        /// <summary>
        /// Underlying model texture, if the model provides its own texture this one gets ignored.
        /// </summary>
        public Texture2D Texture { get; set; }

        /// <summary>
        /// Flag whether to show a shadow.
        /// </summary>
        public Boolean Shadows
        {
            get { return shadows; }
            set { shadows = value; }
        }

        /// <summary>
        /// Flag whether to enable lighting on the object.
        /// </summary>
        public Boolean LightingEnabled
        {
            get { return lightingEnabled; }
            set { lightingEnabled = value; }
        }

        /// <summary>
        /// Gets the full model for the model.
        /// </summary>
        protected Model BaseModel
        {
            get { return baseModel; }
            set
            {
                baseModel = value;
                // Only the first effect of the first mesh is cached, and it is assumed to be a
                // BasicEffect or the cast throws.
                effect = (BasicEffect)
                         baseModel.Meshes[0].Effects[0];
            }
        }

        /// <summary>
        /// Gets the bounding sphere of the model.
        /// </summary>
        public BoundingSphere BoundingSphere
        {
            // Only the first mesh's sphere is returned, so other meshes are not covered.
            get { return baseModel.Meshes[0].BoundingSphere; }
        }

        /// <summary>
        /// Gets the effect used when drawing the object.
        /// </summary>
        public BasicEffect Effect
        {
            get { return effect; }
            set { effect = value; }
        }
        #endregion

        #region constructors

        public BaseObject()
        {
            objectTransformation = new Transformation3d();
            transformation = new Transformation3d();
            lightingEnabled = true;
            Texture = null;
            Visible = true;
            Parent = null;
        }

        #endregion

        #region public methods

        /// <summary>
        /// Gets if the object is currently animated
        /// </summary>
        /// <returns>If animation is not null and animation is not stopped.</returns>
        public Boolean IsAnimating()
        {
            return Animation != null && !Animation.IsStopped();
        }

        /// <summary>
        /// Updates the unit.
        /// </summary>
        /// <param name="gameTime">Simulation time</param>
        public virtual void Update(GameTime gameTime)
        {
            if (animation != null && !animation.IsStopped())
            {
                animation.Update(gameTime);

                // The transformation is taken only while the animation is still running, so a
                // finished animation leaves the last in-progress pose.
                if (!animation.IsStopped())
                {
                    transformation = animation.GetTransformation();
                }
            }
        }

        /// <summary>
        /// Draws the model to the active screen.
        /// </summary>
        public virtual void Draw()
        {
            if (!Visible)
                return;

            // Depth testing is turned on each draw, since sprite batches may have disabled it.
            ScreenManager.GetDevice().RenderState.DepthBufferEnable = true;

            // Look up the bone transform matrices.
            Matrix[] boneTransforms = new Matrix[this.baseModel.Bones.Count];
            baseModel.CopyAbsoluteBoneTransformsTo(boneTransforms);

            // Draw the model. A model can have multiple meshes, so loop
            foreach (ModelMesh mesh in baseModel.Meshes)
            {
                foreach (Effect efct in mesh.Effects)
                {
                    BasicEffect effect = (BasicEffect)efct;
                    Matrix parentTransformation = Matrix.Identity;

                    if (Parent != null)
                    {
                        // Only the parent's own transformation is used. Its object transformation
                        // and any grandparents are ignored.
                        parentTransformation = Parent.Transformation.Matrix;
                    }

                    // The transforms apply in order: bone, then object pre-transform, then this
                    // transform, then the parent. This matches GetWorldMatrix apart from the bone.
                    effect.World = boneTransforms[mesh.ParentBone.Index] * objectTransformation.Matrix * transformation.Matrix * parentTransformation;
                    effect.View = CameraManager.ActiveCamera.View;
                    effect.Projection = CameraManager.ActiveCamera.Projection;

                    // Determine texture to use
                    effect.Texture = GetTexture(mesh, effect);

                    // Light effect
                    if (lightingEnabled)
                    {
                        // The lighting setting is reapplied on every draw because the model's
                        // effects are shared state.
                        effect.EnableDefaultLighting();
                    } else
                    {
                        effect.LightingEnabled = false;
                    }
                }
                mesh.Draw();
            }
        }

        public Matrix GetWorldMatrix()
        {
            Matrix parentTransformation = Matrix.Identity;
            if (Parent != null)
            {
                parentTransformation = Parent.Transformation.Matrix;
            }
            // This omits bone transforms, so it can differ from the rendered world for meshes
            // whose parent bone is not identity.
            return objectTransformation.Matrix * transformation.Matrix * parentTransformation;
        }

        protected virtual Texture2D GetTexture(ModelMesh mesh, BasicEffect effect)
        {
            // By default the model's own texture is kept, and subclasses can override this to
            // supply the Texture property.
            return effect.Texture;
        }
        #endregion
    }
}
