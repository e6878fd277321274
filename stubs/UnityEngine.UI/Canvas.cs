// Stand-in for Unity's canvas components (UnityEngine: Canvas, CanvasGroup, CanvasRenderer;
// UnityEngine.UI: CanvasScaler, GraphicRaycaster, Mask); plain local behaviour for the host and tests.
using UnityEngine.EventSystems;

namespace UnityEngine
{
    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
    }

    // Fades and blocks the UI below it: Selectables under a group with interactable false are not
    // interactable.
    public sealed class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool interactable = true;
        public bool ignoreParentGroups;
    }

    // Holds the alpha that Graphic.CrossFadeAlpha fades (not serialized, as in Unity).
    public sealed class CanvasRenderer : Component
    {
        [System.NonSerialized]
        float m_Alpha = 1f;

        public float GetAlpha()
        {
            return m_Alpha;
        }

        public void SetAlpha(float alpha)
        {
            m_Alpha = alpha;
        }
    }
}

namespace UnityEngine.UI
{
    public class CanvasScaler : UIBehaviour
    {
    }

    public class GraphicRaycaster : BaseRaycaster
    {
    }

    public class Mask : UIBehaviour
    {
    }
}
