// Stand-in for UnityEngine.UI's graphics (Unity engine, not available here): Graphic, Image, RawImage and Text hold what they would draw.
using System.Text.RegularExpressions;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        static Material defaultGraphicMaterial;
        Material assignedMaterial;

        public Color color { get; set; } = Color.white;
        public bool raycastTarget { get; set; } = true;
        public RectTransform rectTransform { get { return transform as RectTransform; } }

        public virtual Material material
        {
            get { return assignedMaterial != null ? assignedMaterial : (defaultGraphicMaterial ??= new Material { name = "Default UI Material" }); }
            set { assignedMaterial = value; }
        }

        public CanvasRenderer canvasRenderer
        {
            get
            {
                CanvasRenderer r = GetComponent<CanvasRenderer>();
                return r != null ? r : gameObject.AddComponent<CanvasRenderer>();
            }
        }

        // Nothing fades here: the target alpha is reached at once.
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) { canvasRenderer.SetAlpha(alpha); }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        Sprite overrideSpriteValue;
        float fill = 1f;

        public Sprite sprite { get; set; }
        public Sprite overrideSprite
        {
            get { return overrideSpriteValue != null ? overrideSpriteValue : sprite; }
            set { overrideSpriteValue = value; }
        }
        public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }

        /// <summary>
        /// Every point counts as a hit in this stub, which has no alpha hit threshold; Unity's
        /// Image gives the same result only while alphaHitTestMinimumThreshold is at its default of
        /// 0, and otherwise tests the sprite's alpha at that point.
        /// </summary>
        public virtual bool IsRaycastLocationValid(Vector2 screenPoint, Camera eventCamera) { return true; }

        public void SetNativeSize()
        {
            Sprite s = overrideSprite;
            RectTransform rt = rectTransform;
            if (s != null && rt != null) rt.sizeDelta = new Vector2(s.rect.width, s.rect.height);
        }
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; }
    }

    // preferredWidth and preferredHeight are estimated from the text: half the font size per visible character
    // on the longest line, and the font size per line.
    public class Text : MaskableGraphic
    {
        static readonly Regex Tags = new Regex("<[^<>]*>");
        string value = "";

        public string text
        {
            get { return value; }
            set { this.value = value ?? ""; }
        }
        public Font font { get; set; }
        public int fontSize { get; set; } = 14;
        public FontStyle fontStyle { get; set; }
        public bool supportRichText { get; set; } = true;

        string[] Lines()
        {
            string shown = supportRichText ? Tags.Replace(value, "") : value;
            return shown.Split('\n');
        }

        public float preferredWidth
        {
            get
            {
                int longest = 0;
                foreach (string line in Lines()) longest = Mathf.Max(longest, line.Length);
                return longest * fontSize * 0.5f;
            }
        }

        public float preferredHeight
        {
            get { return value.Length == 0 ? 0f : Lines().Length * fontSize; }
        }
    }
}
