// Stand-in for Unity's Camera (UnityEngine), written for this project: not Unity's code.
namespace UnityEngine
{
    // Draws nothing: it maps world points to the screen as an orthographic camera does.
    public class Camera : Behaviour
    {
        public Rect rect = new Rect(0f, 0f, 1f, 1f);
        public float orthographicSize = 5f;
        public bool orthographic;

        // The first enabled camera on an object active in the hierarchy, in creation order.
        public static Camera main
        {
            get
            {
                foreach (GameObject go in GameObject.all)
                {
                    if (go == null || !go.activeInHierarchy)
                    {
                        continue;
                    }
                    Camera camera = go.GetComponent<Camera>();
                    if (camera != null && camera.enabled)
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        // Pixels from the bottom left of the screen; z is the depth in front of the camera.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 q = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float aspect = rect.width * Screen.width / (rect.height * Screen.height);
            float x = (rect.x + rect.width * (0.5f + q.x / (2f * orthographicSize * aspect))) * Screen.width;
            float y = (rect.y + rect.height * (0.5f + q.y / (2f * orthographicSize))) * Screen.height;
            return new Vector3(x, y, q.z);
        }
    }
}
