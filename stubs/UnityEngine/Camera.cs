// Stand-in for UnityEngine.Camera: keeps its settings and maps points with a plain pinhole (or orthographic) projection; draws nothing.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        private float? fixedAspect;

        // The first enabled camera on an active object named "Main Camera", else the first enabled camera on an active object.
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (GameObject go in Engine.objects)
                {
                    if (go == null || !go.activeInHierarchy)
                    {
                        continue;
                    }
                    foreach (Component c in go.components)
                    {
                        Camera cam = c as Camera;
                        if (cam == null || !cam.enabled)
                        {
                            continue;
                        }
                        // Picks the camera by object name, while Unity's Camera.main goes by the
                        // MainCamera tag and gives null when no enabled camera carries that tag.
                        if (go.name == "Main Camera")
                        {
                            return cam;
                        }
                        if (first == null)
                        {
                            first = cam;
                        }
                    }
                }
                return first;
            }
        }

        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public Color backgroundColor { get; set; }
        public int cullingMask { get; set; } = -1;
        public RenderingPath renderingPath { get; set; } = RenderingPath.UsePlayerSettings;
        public RenderTexture targetTexture { get; set; }

        // Width over height of the target (the screen or targetTexture) unless set.
        public float aspect
        {
            get { return fixedAspect ?? (float)pixelWidth / pixelHeight; }
            set { fixedAspect = value; }
        }

        /// <summary>
        /// Always the whole target, while Unity's pixel size shrinks with the camera's viewport
        /// rect.
        /// </summary>
        private int pixelWidth { get { return targetTexture != null ? targetTexture.width : Screen.width; } }
        private int pixelHeight { get { return targetTexture != null ? targetTexture.height : Screen.height; } }

        public void ResetAspect()
        {
            fixedAspect = null;
        }

        public void SetReplacementShader(Shader shader, string replacementTag)
        {
        }

        // Half the view's height and width at distance `depth` in front of the camera.
        private float HalfHeight(float depth)
        {
            return orthographic ? orthographicSize : depth * (float)System.Math.Tan(fieldOfView * System.Math.PI / 360.0);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Transform t = transform;
            Vector3 d = position - t.position;
            float x = Vector3.Dot(d, t.right);
            float y = Vector3.Dot(d, t.up);
            float z = Vector3.Dot(d, t.forward);
            float h = HalfHeight(z);
            return new Vector3(0.5f + 0.5f * x / (h * aspect), 0.5f + 0.5f * y / h, z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Transform t = transform;
            float h = HalfHeight(position.z);
            float x = (position.x / pixelWidth - 0.5f) * 2f * h * aspect;
            float y = (position.y / pixelHeight - 0.5f) * 2f * h;
            return t.position + t.right * x + t.up * y + t.forward * position.z;
        }
    }
}
