// Stand-in for Unity's Camera, Canvas, CanvasGroup, CanvasRenderer, Animator and Collider2D: nothing is drawn; values read back as set.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        // The first enabled camera on an active object.
        public static Camera main
        {
            get
            {
                foreach (GameObject go in EngineLoop.objects)
                {
                    Camera c = go.activeInHierarchy ? go.GetComponent<Camera>() : null;
                    if (c != null && c.enabled) return c;
                }
                return null;
            }
        }

        public float orthographicSize = 5f;

        public Rect pixelRect { get { return new Rect(0, 0, Screen.width, Screen.height); } }
    }

    public class Canvas : Behaviour
    {
        public static void ForceUpdateCanvases() { }
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1f;
        public bool blocksRaycasts = true;
    }

    public class CanvasRenderer : Component
    {
        public void EnableRectClipping(Rect rect) { }
    }

    public class Animator : Behaviour
    {
        public void SetTrigger(string name) { }

        public void ResetTrigger(string name) { }
    }

    public class Collider2D : Behaviour
    {
        public Vector2 offset;
    }
}
