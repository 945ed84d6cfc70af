// Stand-in for the engine's built-in components (UnityEngine): renderers, animator, audio and
// camera hold their values; nothing is drawn or played aloud.
namespace UnityEngine
{
    public class SpriteRenderer : Component
    {
        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private int m_SortingOrder;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }

        public int sortingOrder
        {
            get { return m_SortingOrder; }
            set { m_SortingOrder = value; }
        }
    }

    public class Animator : Behaviour
    {
        private readonly System.Collections.Generic.Dictionary<string, int> ints = new System.Collections.Generic.Dictionary<string, int>();

        public float speed { get; set; } = 1f;

        public void SetInteger(string name, int value)
        {
            ints[name] = value;
        }

        public int GetInteger(string name)
        {
            return ints.TryGetValue(name, out int v) ? v : 0;
        }
    }

    public class AudioSource : Behaviour
    {
        [SerializeField] private AudioClip m_Clip;

        public AudioClip clip
        {
            get { return m_Clip; }
            set { m_Clip = value; }
        }

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }

        /// <summary>
        /// Empty here, so the clip is not played at all. Unity plays it once on this source
        /// alongside the current clip.
        /// </summary>
        public void PlayOneShot(AudioClip clip)
        {
        }
    }

    /// <summary>
    /// Screen and world points are the same here.
    /// </summary>
    public class Camera : Behaviour
    {
        public static Camera main
        {
            // Found by the object name "Main Camera". Unity instead takes the first enabled camera
            // tagged MainCamera.
            get { return GameObject.Find("Main Camera").GetComponent<Camera>(); }
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            return position;
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return position;
        }
    }

    public static class RectTransformUtility
    {
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
        {
            return cam != null ? cam.WorldToScreenPoint(worldPoint) : worldPoint;
        }

        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = (Vector3)screenPoint - rect.position;
            return true;
        }
    }
}
