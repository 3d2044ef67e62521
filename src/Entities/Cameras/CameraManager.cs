/*
 * Keeps a static list of cameras and the one the game treats as active. The first camera added
 * becomes active on its own, and SetActiveCamera switches to another by name.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;

namespace TarotExplorer.Entities.Cameras
{
    public static class CameraManager
    {
        private static Camera activeCamera = null;
        private static List<Camera> cameras;

        public static Camera ActiveCamera
        {
            get { return CameraManager.activeCamera; }
        }

        public static void AddCamera(Camera cam)
        {
            cameras.Add(cam);

            // Only the first camera added is made active here; later ones stay inactive until
            // SetActiveCamera picks them.
            if (activeCamera == null)
                activeCamera = cam;
        }

        public static void RemoveCamera(Camera cam)
        {
            cameras.Remove(cam);
        }

        public static void SetActiveCamera(String cameraName)
        {
            foreach (Camera c in cameras)
            {
                // The loop does not stop at a match, so with duplicate names the last match wins;
                // an unknown name leaves the active camera as it was.
                if (c.Name == cameraName)
                    activeCamera = c;
            }
        }

        static CameraManager()
        {
            cameras = new List<Camera>();
        }


    }
}
