// Stand-in for Unity's built-in components (UnityEngine, UnityEngine.UI): camera, 2D physics, renderers, animator,
// audio and UI. Nothing is drawn or heard; each keeps what is set on it, for the host to show.
using System.Linq;

namespace UnityEngine
{
    // An orthographic camera: a fixed number of pixels per world unit, the screen's centre on the camera's position.
    public class Camera : Component
    {
        const float pixelsPerUnit = 100, width = 500, height = 700;

        public static Camera main
        {
            get { return Engine.Find<Camera>().FirstOrDefault(); }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return new Vector3((position.x - width / 2) / pixelsPerUnit + transform.position.x,
                (position.y - height / 2) / pixelsPerUnit + transform.position.y, position.z + transform.position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            return new Vector3((position.x - transform.position.x) * pixelsPerUnit + width / 2,
                (position.y - transform.position.y) * pixelsPerUnit + height / 2, position.z - transform.position.z);
        }
    }

    public class Collider2D : Component
    {
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;

        public Transform transform
        {
            get { return collider.transform; }
        }
    }

    public static class Physics2D
    {
        // The box that holds the point, the one nearest the camera first; the direction is along the camera's view.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            RaycastHit2D hit = new RaycastHit2D();
            foreach (BoxCollider2D box in Engine.Find<BoxCollider2D>())
            {
                Vector3 p = box.transform.position;
                if (System.Math.Abs(origin.x - p.x) <= box.size.x / 2 && System.Math.Abs(origin.y - p.y) <= box.size.y / 2
                    && (hit.collider == null || p.z < hit.transform.position.z))
                    hit.collider = box;
            }
            return hit;
        }
    }

    public class LineRenderer : Component
    {
        Vector3[] positions = new Vector3[2];
        Color startColor, endColor;

        public void SetPosition(int index, Vector3 position)
        {
            positions[index] = position;
        }

        public void SetPositions(Vector3[] positions)
        {
            positions.CopyTo(this.positions, 0);
        }

        public void SetColors(Color start, Color end)
        {
            startColor = start;
            endColor = end;
        }
    }

    public class SpriteRenderer : Component
    {
        public Color color = new Color(1, 1, 1);
    }

    public class Sprite : Object
    {
    }

    public class Animator : Component
    {
        // The state last played, for the host to show.
        public string state;

        public void Play(string stateName)
        {
            state = stateName;
        }
    }

    // No sound device: a played sound is heard by no one.
    public class AudioSource : Component
    {
        public float volume = 1f, pitch = 1f;

        public void Play()
        {
        }
    }

    public static class AudioListener
    {
        public static float volume = 1f;
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    public class Image : Component
    {
        public Sprite sprite;
    }
}
