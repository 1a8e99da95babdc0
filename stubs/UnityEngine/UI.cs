// Stand-in for the Unity engine's UI components: images, texts, buttons and layout groups keep their state.
namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public Sprite sprite;
    }

    public class RawImage : MonoBehaviour
    {
        public Texture texture;
    }

    public class Text : MonoBehaviour
    {
        public string text = "";
    }

    public class Button : MonoBehaviour
    {
        public bool interactable = true;
    }

    // A scroll view: a drag that starts on it moves its content up or down with the mouse.
    public class ScrollRect : MonoBehaviour
    {
        public RectTransform content;
        bool dragging;
        float lastY;

        void Update()
        {
            Vector3 mouse = Input.mousePosition;
            if (Input.down)
                dragging = ((RectTransform)transform).Holds(mouse);
            else if (dragging && Input.held)
                content.position = content.position + new Vector3(0, mouse.y - lastY, 0);
            dragging &= Input.held;
            lastY = mouse.y;
        }
    }

    public class GridLayoutGroup : MonoBehaviour
    {
    }

    public class ContentSizeFitter : MonoBehaviour
    {
    }
}
