/*
 * Exposes the ground's serialized isometric size limits and a combined bounding box of its sprite
 * renderers, collected once in Awake.
 */
using Isometric;
using UnityEngine;
using Utils;

namespace Isometric.IsoGround
{
    public class IsoGroundProperties : MonoBehaviour
    {
        public GameObject GroundPrefab;

        public Transform ThisObj;

        [SerializeField]
        private int maxIsometricWidth;

        [SerializeField]
        private int maxIsometricHeight;

        private SpriteRenderer[] spriteRenderers;

        public int MaxIsometricWidth => maxIsometricWidth;

        public int MaxIsometricHeight => maxIsometricHeight;

        /// <summary>
        /// Unions each renderer's bounds, built from center and size passed through xy(); the first
        /// bounds with non-zero extents seeds the result. Example: boxes at (0,0) and (3,0), each 2
        /// by 2, give center (1.5,0) and size 5 by 2. With no renderers it returns an empty Bounds
        /// at the origin.
        /// </summary>
        public Bounds Bounds {
            get
            {
                Bounds currentBounds = new Bounds();

                for (int i = 0; i < spriteRenderers.Length; i++)
                {
                    Bounds eachBound =
                        new Bounds(spriteRenderers[i].bounds.center.xy(), spriteRenderers[i].bounds.size.xy());

                    if (currentBounds.extents == Vector3.zero)
                        currentBounds = eachBound;
                    else
                        currentBounds.Encapsulate(eachBound);
                }

                return currentBounds;
            }
        }

        private void Awake()
        {
            // Includes this object's own renderer and active children only, so Bounds depends on
            // Awake having run.
            spriteRenderers = GetComponentsInChildren<SpriteRenderer>();
        }
    }
}
