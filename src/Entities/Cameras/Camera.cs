/*
 * Abstract camera that stores projection settings and look-at vectors, and rebuilds its view
 * matrix, projection matrix and bounding frustum only when they are read after a change. Setters
 * and the Set methods store values and raise dirty flags. The View, Projection and Frustum getters
 * see those flags and call the protected Update methods, and each matrix rebuild also marks the
 * frustum stale. Subclasses implement Update to move the camera each frame through the public
 * properties.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;

namespace TarotExplorer.Entities.Cameras
{
    // represents a camera
    public abstract class Camera 
    {
        #region private fields
		private String name;

		// projection variables
        private Single fovy;
        private Single aspectRatio;
        private Single nearPlane;
        private Single farPlane;

        // view variables
        private Vector3 position;
        private Vector3 target;
        private Vector3 headingVec;
        private Vector3 strafeVec;
        private Vector3 upVec;
        /// <summary>
        /// Raised by SetLookAt and cleared by UpdateView.
        /// </summary>
        protected Boolean needUpdateView;

		// projection/frustum variables
        protected Boolean needUpdateProjection;
        /// <summary>
        /// Raised whenever either matrix is rebuilt and cleared only by UpdateFrustum, so the
        /// frustum always follows the newest matrices.
        /// </summary>
        protected Boolean needUpdateFrustum;

        // matrices
        protected Matrix viewMatrix;
        protected Matrix projectionMatrix;
        private Boolean canControl;
        private BoundingFrustum frustum;
        #endregion

        #region properties
		
		public String Name { get { return name; } set { name = value; } }

        /// <summary>
        /// Stored in degrees and converted to radians in UpdateProjection; the matrix is rebuilt on
        /// the next Projection read.
        /// </summary>
        public Single FovY { get { return fovy; } set { fovy = value; needUpdateProjection = true; } }
        public Single AspectRatio { get { return aspectRatio; } set { aspectRatio = value; needUpdateProjection = true; } }
        public Single NearPlane { get { return nearPlane; } set { nearPlane = value; needUpdateProjection = true; } }
        public Single FarPlane { get { return farPlane; } set { farPlane = value; needUpdateProjection = true; } }

        /// <summary>
        /// Position, Target and UpVector all go through SetLookAt so the heading and right vectors
        /// are recomputed with the other two current values.
        /// </summary>
        public Vector3 Position { get { return position; } set { SetLookAt(value, target, upVec); } }
        public Vector3 Target { get { return target; } set { SetLookAt(position, value, upVec); } }
        public Vector3 HeadingVector { get { return headingVec; } }
        public Vector3 RightVector { get { return strafeVec; } }
        public Vector3 UpVector { get { return upVec; } set { SetLookAt(position, target, value); } }
        public Boolean CanControl { get { return canControl; } set { canControl = value; } }

        public Matrix View { get { if (needUpdateView) UpdateView(); return viewMatrix; } }
        public Matrix Projection { get { if (needUpdateProjection) UpdateProjection(); return projectionMatrix; } }
        /// <summary>
        /// Both matrices are refreshed first because each rebuild raises needUpdateFrustum, so the
        /// frustum is built from the current matrices.
        /// </summary>
        public BoundingFrustum Frustum { get { if (needUpdateView) UpdateView(); if (needUpdateProjection) UpdateProjection(); if (needUpdateFrustum) UpdateFrustum(); return frustum; } }

        #endregion

        #region constructors
        public Camera(String name, Single aspectRatio)
        {
            this.name = name;
            this.canControl = true;

			// setup projection defaults
            SetPerspectiveFov(45.0f, aspectRatio, 1.0f, 1000.0f);

			// setup view defaults
			SetLookAt(Vector3.Zero, Vector3.Forward, Vector3.Up);

            // flag both view and projection for update
            needUpdateView = true;
            needUpdateProjection = true;
        }

        #endregion

        #region public methods
        /// <summary>
        /// Called once per frame by the owner; subclasses move the camera here.
        /// </summary>
        public abstract void Update(GameTime time);

        public void SetPerspectiveFov(Single fovy, Single aspectRatio, Single nearPlane, Single farPlane)
		{
            this.fovy = fovy;
            this.aspectRatio = aspectRatio;
            this.nearPlane = nearPlane;
            this.farPlane = farPlane;

            needUpdateProjection = true;
		}

		public void SetLookAt(Vector3 cameraPos, Vector3 cameraTarget, Vector3 cameraUp)
		{
			this.position = cameraPos;
			this.target = cameraTarget;
			this.upVec = cameraUp;

            // precompute some information for easier short-hand future usage
			this.headingVec = cameraTarget - cameraPos;
			this.headingVec.Normalize();
			this.upVec = cameraUp;
            // Not normalized, so it has unit length only when heading and up are perpendicular.
            this.strafeVec = Vector3.Cross(headingVec, upVec);

            needUpdateView = true;
		}

        protected virtual void UpdateView()
		{
            viewMatrix = Matrix.CreateLookAt(position, target, upVec);

            needUpdateView = false;
			needUpdateFrustum = true;
		}

        protected virtual void UpdateProjection()
		{
            // XNA rejects a near plane that is not positive or not smaller than the far plane.
            projectionMatrix = Matrix.CreatePerspectiveFieldOfView(MathHelper.ToRadians(fovy), aspectRatio, nearPlane, farPlane);

			needUpdateProjection = false;
            needUpdateFrustum = true;
        }

        /// <summary>
        /// Reads the stored matrices directly, so callers must refresh view and projection first,
        /// as the Frustum getter does.
        /// </summary>
        protected virtual void UpdateFrustum()
		{
			// create the frustum from the 2 matrices
			frustum = new BoundingFrustum(viewMatrix * projectionMatrix);

			needUpdateFrustum = false;
		}

        /// <summary>
        /// Translates the position of a specific vector from 3d to 2d.
        /// </summary>
        /// <param name="translate">The vector in 3d.</param>
        /// <returns>Vector in 2d.</returns>
        internal Vector3 GetPosition(Vector3 translate)
        {
            // Projects a world point into screen space with an identity world matrix; X and Y are
            // viewport pixels and Z is depth. The properties are used instead of the fields so
            // that stale matrices get rebuilt first.
            return Entities.Helpers.ViewportManager.GetViewport().Project(translate, this.Projection, this.View, Matrix.Identity);
        }
        #endregion
    }
}
