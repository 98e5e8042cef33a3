// Stand-in for Unity's UnityEngine.UI: the components keep the settings they are given; nothing is
// laid out, drawn or scrolled.
namespace UnityEngine.UI
{
    public class ScrollRect : MonoBehaviour
    {
        public enum MovementType { Unrestricted, Elastic, Clamped }

        public bool horizontal = true, vertical = true, inertia;
        public MovementType movementType;
        public float elasticity, decelerationRate, scrollSensitivity;
        public RectTransform content, viewport;
    }

    public class RectMask2D : MonoBehaviour
    {
        public Vector4 padding;
    }

    public class LayoutElement : MonoBehaviour
    {
        public float minHeight, preferredHeight;
    }

    public class Image : MonoBehaviour
    {
        public Color color;
    }

    public static class LayoutRebuilder
    {
        // No layout engine here: the rebuild does nothing.
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot) { }
    }
}
