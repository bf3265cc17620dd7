// Stand-in for Unity UI (UnityEngine.UI): Graphic with CanvasRenderer alpha and CrossFadeAlpha over game time,
// Image, Button, Scrollbar, HorizontalLayoutGroup. Nothing is drawn; the values are kept for the game to read.
using System.Collections;

namespace UnityEngine
{
    public class CanvasRenderer : Component
    {
        float alpha = 1f;
        public float GetAlpha() { return alpha; }
        public void SetAlpha(float value) { alpha = value; }
    }

    public interface ICanvasRaycastFilter
    {
        bool IsRaycastLocationValid(Vector2 screenPoint, Camera eventCamera);
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        Material graphicMaterial;
        Coroutine fade;

        public bool IsActive() { return isActiveAndEnabled; }
        public CanvasRenderer canvasRenderer { get { return GetComponent<CanvasRenderer>() ?? gameObject.AddComponent<CanvasRenderer>(); } }
        public RectTransform rectTransform { get { return (RectTransform)transform; } }
        public Material material
        {
            get { return graphicMaterial ?? (graphicMaterial = new Material { name = name }); }
            set { graphicMaterial = value; }
        }

        // As in Unity: the fade runs on game time while the object is active; on an inactive object it jumps to the target.
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            if (fade != null) StopCoroutine(fade);
            fade = null;
            if (duration <= 0f || !gameObject.activeInHierarchy) { canvasRenderer.SetAlpha(alpha); return; }
            fade = StartCoroutine(fadeAlpha(canvasRenderer.GetAlpha(), alpha, duration));
        }

        IEnumerator fadeAlpha(float from, float to, float duration)
        {
            float elapsed = 0f;
            while (elapsed < duration)
            {
                yield return null;
                elapsed += Time.deltaTime;
                canvasRenderer.SetAlpha(Mathf.Lerp(from, to, elapsed / duration));
            }
            fade = null;
        }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public struct ColorBlock
    {
        public Color normalColor;
    }

    public class Button : MonoBehaviour
    {
        public ColorBlock colors = new ColorBlock { normalColor = Color.white };
    }

    public class Scrollbar : MonoBehaviour
    {
        public float size;
    }

    public class HorizontalLayoutGroup : MonoBehaviour
    {
        public float spacing;
    }
}
