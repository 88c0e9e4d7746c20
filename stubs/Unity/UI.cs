// Stand-in for the Unity engine's UI, scene and event modules (UnityEngine.UI,
// UnityEngine.SceneManagement, UnityEngine.Events). Not the engine's code: written from the calls
// that the scripts in src/ make. Nothing is drawn: a graphic keeps its colour and a list its
// scroll position.
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    /// <summary>
    /// A scene loads at the next frame from the builder that the host registered under its name.
    /// </summary>
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            LoadScene(sceneName, LoadSceneMode.Single);
        }

        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            Engine.Load(sceneName, mode == LoadSceneMode.Additive);
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class RawImage : Graphic
    {
        public Texture texture;
    }

    public class Button : MonoBehaviour
    {
    }

    public class ToggleGroup : MonoBehaviour
    {
    }

    /// <summary>
    /// Turning a toggle on turns the other toggles of its group off.
    /// </summary>
    public class Toggle : MonoBehaviour
    {
        public ToggleGroup group;
        bool on;

        public bool isOn
        {
            get { return on; }
            set
            {
                foreach (Toggle other in Engine.Objects.Select(o => o.GetComponent<Toggle>()))
                {
                    if (value && group && other && other.group == group)
                    {
                        other.on = false;
                    }
                }
                on = value;
            }
        }
    }

    public class InputField : MonoBehaviour
    {
        public string text = "";
    }

    /// <summary>
    /// Dragging moves the content by its height; past either end the list springs back in the
    /// frame's late update.
    /// </summary>
    public class ScrollRect : MonoBehaviour
    {
        public RectTransform content;
        Vector2 position = new Vector2(0, 1);

        public Vector2 normalizedPosition
        {
            get { return position; }
            set
            {
                position = value;
                if (content)
                {
                    content.localPosition = new Vector3(content.localPosition.x, (1 - value.y) * content.sizeDelta.y, content.localPosition.z);
                }
            }
        }

        void LateUpdate()
        {
            if (position.y < 0 || position.y > 1)
            {
                normalizedPosition = new Vector2(position.x, position.y < 0 ? 0 : 1);
            }
        }
    }
}
