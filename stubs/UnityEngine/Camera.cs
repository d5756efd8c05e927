// Stand-in for UnityEngine.Camera: perspective or orthographic projection from its transform onto the 1280 x 720 screen.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// Looks along its transform's forward (+z) with its up as y; nothing is drawn.
    public class Camera : Behaviour
    {
        public bool orthographic;
        public float orthographicSize = 5f;
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public float aspect { get { return Screen.width / (float)Screen.height; } }

        /// The first enabled camera tagged MainCamera on an active object.
        public static Camera main
        {
            get
            {
                foreach (Camera c in allCameras) if (c.CompareTag("MainCamera")) return c;
                return null;
            }
        }

        /// Enabled cameras on active objects, in creation order.
        public static Camera[] allCameras
        {
            get
            {
                var list = new List<Camera>();
                foreach (GameObject go in GameObject.All)
                    if (go.activeInHierarchy)
                        foreach (Camera c in go.GetComponents<Camera>()) if (c.enabled) list.Add(c);
                return list.ToArray();
            }
        }
        public static int allCamerasCount { get { return allCameras.Length; } }

        /// Pixels in x and y; z is the depth along the camera's forward.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 d = position - transform.position;
            float z = Vector3.Dot(d, transform.forward);
            float hy = HalfHeight(z);
            return new Vector3((0.5f + 0.5f * Vector3.Dot(d, transform.right) / (hy * aspect)) * Screen.width,
                (0.5f + 0.5f * Vector3.Dot(d, transform.up) / hy) * Screen.height, z);
        }

        /// position.z is the distance in front of the camera along its forward.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewportToWorld(position.x / Screen.width, position.y / Screen.height, position.z);
        }

        /// From the near plane at that point, away from the camera (orthographic: along forward).
        public Ray ViewportPointToRay(Vector3 position)
        {
            Vector3 origin = ViewportToWorld(position.x, position.y, nearClipPlane);
            return new Ray(origin, orthographic ? transform.forward : origin - transform.position);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return ViewportPointToRay(new Vector3(position.x / Screen.width, position.y / Screen.height, 0f));
        }

        // Half the height of the view at that depth.
        float HalfHeight(float depth)
        {
            return orthographic ? orthographicSize : depth * MathF.Tan(fieldOfView * MathF.PI / 360f);
        }

        Vector3 ViewportToWorld(float x, float y, float depth)
        {
            float hy = HalfHeight(depth);
            return transform.position + transform.right * ((2f * x - 1f) * hy * aspect)
                + transform.up * ((2f * y - 1f) * hy) + transform.forward * depth;
        }
    }
}
