// Stand-in for Unity's UI package: the components keep what the scripts set; nothing is drawn.
namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public Sprite sprite { get; set; }

        /// <summary>
        /// Layout is not simulated, so the size has nothing to change.
        /// </summary>
        public void SetNativeSize()
        {
        }
    }

    public class Text : MonoBehaviour
    {
        public string text { get; set; } = string.Empty;
        public Color color { get; set; }
    }

    public class InputField : MonoBehaviour
    {
        public string text { get; set; } = string.Empty;
    }

    public class Button : MonoBehaviour
    {
    }
}

namespace UnityEngine.Events
{
    // The scripts import this namespace and use nothing from it.
    internal static class UnusedNamespace
    {
    }
}
