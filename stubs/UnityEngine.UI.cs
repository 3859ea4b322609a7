// Stand-in for Unity's UI (namespaces UnityEngine.UI and UnityEngine.Events): the Text, Image and
// Button that src/ and the example host use. Nothing is drawn; the host's `show` prints them.
namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Text : Component
    {
        public string text = string.Empty;
        public Color color;
    }

    public class Image : Component
    {
        public Sprite sprite;
    }

    public class Button : Component
    {
        public bool interactable = true;
        public UnityEvent onClick = new UnityEvent();

        /// <summary>
        /// A player's click: it runs onClick only while the button is shown and interactable.
        /// </summary>
        public void Click()
        {
            if (gameObject.activeInHierarchy && interactable) onClick.Invoke();
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private UnityAction listeners;

        public void AddListener( UnityAction _call )
        {
            listeners += _call;
        }

        public void Invoke()
        {
            if (listeners != null) listeners();
        }
    }
}
