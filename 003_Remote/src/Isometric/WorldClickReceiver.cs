/*
 * Reports pointer presses on the world as iso tile positions through ClickEvent. At Start it fits
 * the scene to the ground world's bounds. In play mode it adds a 2D box collider covering those
 * bounds, and in every mode it sets the camera's top, left and right limits from them with
 * padding.
 */
using System;
using Com.LuisPedroFonseca.ProCamera2D;
using IsoTools;
using Isometric.IsoGround;
using UnityEngine;
using UnityEngine.EventSystems;
using Zenject;

namespace Isometric
{
    public class WorldClickReceiver : MonoBehaviour, IPointerDownHandler
    {
        [Inject]
        public void Construct(IsoWorldManager isoWorldManager, [Inject(Id = "IsPlayMode")] bool isPlayMode)
        {
            this.isoWorldManager = isoWorldManager;
            this.isPlayMode = isPlayMode;
        }

        public event EventHandler<WorldClickArgs> ClickEvent;

        public void OnPointerDown(PointerEventData eventData)
        {
            // The position comes from the main world's mouse tile lookup, not from the event data.
            ClickEvent?.Invoke(this, new WorldClickArgs(isoWorldManager.World.MouseIsoTilePosition()));
        }

        public void Start()
        {
            var worldBounds = isoWorldManager.IsoGroundWorld.GetComponent<IsoGroundProperties>().Bounds;

            if (isPlayMode)
            {
                var boxCollider = gameObject.AddComponent<BoxCollider2D>();
                // The offset and size copy the ground bounds, so the collider matches the ground
                // area relative to this object.
                boxCollider.offset = worldBounds.center;
                boxCollider.size = worldBounds.size;
            }

            SetCamBoundaries(worldBounds);
        }

        private void SetCamBoundaries(Bounds worldBounds)
        {
            var cameraBounds = Camera.main.GetComponent<ProCamera2DNumericBoundaries>();
            // Example: ground bounds from x -10 to 30 with a top of 15 give left -22, right 42 and
            // top 35. The bottom limit is left as it was.
            cameraBounds.TopBoundary = worldBounds.max.y + VERTICAL_CAM_BOUNDS_MODIFIER;
            cameraBounds.LeftBoundary = worldBounds.min.x - HORIZONTAL_CAM_BOUNDS_MODIFIER;
            cameraBounds.RightBoundary = worldBounds.max.x + HORIZONTAL_CAM_BOUNDS_MODIFIER;
        }

        private IsoWorldManager isoWorldManager;
        private bool isPlayMode;
        private const float HORIZONTAL_CAM_BOUNDS_MODIFIER = 12f;
        private const float VERTICAL_CAM_BOUNDS_MODIFIER = 20f;
    } 

    public class WorldClickArgs : EventArgs
    {
        public readonly Vector2 ClickLocation;

        public WorldClickArgs(Vector2 clickLocation)
        {
            ClickLocation = clickLocation;
        }
    }
}
