// Stand-in for the engine's UI library (UnityEngine.UI, UnityEngine.Events, UnityEngine.EventSystems):
// buttons, images, sliders and layout hold their values; a button is pressed by invoking onClick.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        public void RemoveAllListeners()
        {
            listeners.Clear();
        }

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray())
            {
                call();
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive()
        {
            return isActiveAndEnabled;
        }
    }
}

namespace UnityEngine.Networking
{
    /// <summary>
    /// Marks the namespace, which the scripts only import.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;
    using UnityEngine.EventSystems;

    public class Graphic : UIBehaviour
    {
        [SerializeField] private Color m_Color = new Color(1, 1, 1, 1);

        public virtual Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }
    }

    public class Image : Graphic
    {
        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private float m_FillAmount = 1f;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }

        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = value < 0 ? 0 : value > 1 ? 1 : value; }
        }
    }

    public class Selectable : UIBehaviour
    {
        [SerializeField] private bool m_Interactable = true;

        public bool interactable
        {
            get { return m_Interactable; }
            set { m_Interactable = value; }
        }

        /// <summary>
        /// The Image on the same object.
        /// </summary>
        public Image image
        {
            // Adds an Image when the object has none, while Unity returns its targetGraphic as an
            // Image, which can be null.
            get { return gameObject.GetComponent<Image>() ?? gameObject.AddComponent<Image>(); }
        }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();
    }

    public class Slider : Selectable
    {
        [SerializeField] private float m_Value;
        [SerializeField] private float m_MaxValue = 1f;

        public float maxValue
        {
            get { return m_MaxValue; }
            set { m_MaxValue = value; }
        }

        public float value
        {
            get { return m_Value; }
            // The lower bound is fixed at 0 in this stub, while Unity clamps between minValue and
            // maxValue and can round to whole numbers.
            set { m_Value = value < 0 ? 0 : value > m_MaxValue ? m_MaxValue : value; }
        }
    }

    public class ContentSizeFitter : UIBehaviour
    {
        public void SetLayoutHorizontal()
        {
        }
    }
}
