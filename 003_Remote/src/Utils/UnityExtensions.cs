/*
 * Extension helpers for Unity types: dropping a vector's z, insetting a RectTransform evenly from
 * its anchors, and tinting every child sprite.
 */
using UnityEngine;

namespace Utils
{
    public static class UnityExtensions
    {
        public static Vector3 xy(this Vector3 vector) => new Vector3(vector.x, vector.y, 0);

        public static void SetAllSides(this RectTransform rectTransform, float padding)
        {
            // Offsets are measured from the anchors, so padding 10 moves the lower-left corner in
            // by (10, 10) and the upper-right corner in by (-10, -10).
            rectTransform.offsetMin = new Vector2(padding, padding);
            rectTransform.offsetMax = new Vector2(-padding, -padding);
        }

        public static void ColorizeAllSprites(this GameObject gameObject, Color32 color)
        {
            // The true argument includes inactive children and the object's own SpriteRenderer.
            foreach (var spriteRenderer in gameObject.GetComponentsInChildren<SpriteRenderer>(true))
            {
                spriteRenderer.color = color;
            }
        }
    }
}
