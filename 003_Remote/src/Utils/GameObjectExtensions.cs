/*
 * Extension methods on GameObject: one adds a component and copies another component's values into
 * it, and the others measure the combined bounds of the child SpriteRenderers.
 */
using UnityEngine;

namespace Utils
{
    public static class GameObjectExtensions
    {
        public static T AddComponent<T>(this GameObject go, T toAdd)
            where T : Component
        {
            // GetCopyOf returns null when toAdd's runtime type is not exactly T, even though the
            // new component stays added.
            return go.AddComponent<T>().GetCopyOf(toAdd);
        }

        public static Bounds GetSpriteRenderersBounds(this GameObject self)
        {
            var spriteRenderers = self.GetComponentsInChildren<SpriteRenderer>();

            // With no renderers, this returns a zero-size Bounds centred at the origin.
            if (spriteRenderers.Length == 0)
                return new Bounds();

            var sum = spriteRenderers[0].bounds;

            for (var i = 1; i < spriteRenderers.Length; i++)
            {
                sum.Encapsulate(spriteRenderers[i].bounds);
            }

            return sum;
        }

        public static Vector3 GetSpriteChildrenOffset(this GameObject self)
        {
            // The offset of the sprites' visual centre from the object's pivot.
            return self.GetSpriteRenderersBounds().center - self.transform.position;
        }
    }
}
