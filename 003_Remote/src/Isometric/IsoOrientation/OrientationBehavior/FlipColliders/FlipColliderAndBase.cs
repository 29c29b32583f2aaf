/*
 * Extends collider flipping to the object's base and click collider. On a real state change it
 * initializes and lets the base class flip the iso box collider. It then redraws the IsoObjectBase
 * and mirrors the click collider: a polygon path via FlipPath, or a box offset by negating its
 * recorded x.
 */
using IsoTools;
using UnityEngine;
using Utils;
using WorldEditing.Components;
using Zenject;

namespace Isometric.IsoOrientation.OrientationBehavior.FlipColliders
{
    public class FlipColliderAndBase : BaseFlipColliders
    {
        private IsoObjectBase isoBase;
        
        private Vector2 originalOffset;
        private BoxCollider2D rootBoxClickCollider;
        private PolygonCollider2D rootPolyClickCollider;

        [Inject]
        public FlipColliderAndBase(IsoObject isoObject) : base(isoObject)
        {
        }

        public override void Flip(bool isFlipped)
        {
            if (IsCurrentlyFlipped == isFlipped)
                return;

            Initialize();
            
            // base.Flip runs Initialize again through virtual dispatch; that call returns at once
            // while the box collider reference is kept.
            base.Flip(isFlipped);
            
            FlipBaseAndClickColliders(isFlipped);
        }

        private void FlipBaseAndClickColliders(bool isFlipped)
        {
            int xMultiplier = isFlipped ? -1 : 1;

            isoBase.Draw();

            if (rootPolyClickCollider != null)
            {
                rootPolyClickCollider.FlipPath(0);
            }
            else
            {
                // Uses the offset recorded at initialization, so repeated flips never compound.
                // Example: an original offset of (0.5,1) becomes (-0.5,1) when flipped and (0.5,1)
                // when not.
                rootBoxClickCollider.offset = new Vector2(originalOffset.x * xMultiplier, originalOffset.y);
            }
        }

        protected override bool Initialize()
        {
            if (rootBoxClickCollider != null)
                return false;

            isoBase = IsoObject.GetComponentInChildren<IsoObjectBase>(true);
            
            rootBoxClickCollider = IsoObject.GetComponent<BoxCollider2D>();
            rootPolyClickCollider = IsoObject.GetComponent<PolygonCollider2D>();

            if (rootBoxClickCollider != null)
            {
                originalOffset = rootBoxClickCollider.offset;
            }

            // With both click colliders present, the box one is removed and the polygon is used;
            // the box offset was already recorded above.
            if (rootBoxClickCollider != null && rootPolyClickCollider != null)
            {
                Object.Destroy(rootBoxClickCollider);
                rootBoxClickCollider = null;
            }

            return base.Initialize();
        }
    }
}
