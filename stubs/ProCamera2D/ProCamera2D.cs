// ProCamera2D stand-in (replaces Luis Pedro Fonseca's ProCamera2D asset): the camera and its extensions hold their settings; the camera
// moves at once onto its targets (pan and zoom, while enabled, adds its pan target where the camera is); pixel perfect sizes it; nothing renders.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
    public class CameraTarget
    {
        public Transform TargetTransform;
        public float TargetInfluenceH = 1f;
        public float TargetInfluenceV = 1f;
    }

    public class ProCamera2D : MonoBehaviour
    {
        private static ProCamera2D instance;

        public List<CameraTarget> CameraTargets = new List<CameraTarget>();
        public float OffsetX;
        public float OffsetY;
        public float HorizontalFollowSmoothness;
        public float VerticalFollowSmoothness;

        public static ProCamera2D Instance => instance != null ? instance : instance = FindObjectOfType<ProCamera2D>();

        // In a scene the asset sits on the main camera; a blank placeholder of it may stand apart from the camera it drives.
        internal static Camera Driven(Component module) => module.GetComponents<Camera>().FirstOrDefault() ?? Camera.main;

        /// <summary>
        /// duration is ignored here; ProCamera2D uses it to blend the new target's influence in
        /// over that time.
        /// </summary>
        public CameraTarget AddCameraTarget(Transform targetTransform, float targetInfluenceH = 1f, float targetInfluenceV = 1f, float duration = 0f)
        {
            var target = new CameraTarget { TargetTransform = targetTransform, TargetInfluenceH = targetInfluenceH, TargetInfluenceV = targetInfluenceV };
            CameraTargets.Add(target);
            LateUpdate();
            return target;
        }

        /// <summary>
        /// The camera moves straight to the plain average of the target positions. ProCamera2D also
        /// applies the influences, OffsetX/OffsetY and follow smoothness when it follows.
        /// </summary>
        private void LateUpdate()
        {
            CameraTargets.RemoveAll(t => t.TargetTransform == null);
            if (CameraTargets.Count > 0)
            {
                var sum = Vector2.zero;
                foreach (var target in CameraTargets)
                {
                    sum += (Vector2)target.TargetTransform.position;
                }
                MoveCameraInstantlyToPosition(sum / CameraTargets.Count);
            }
        }

        public void RemoveCameraTarget(Transform targetTransform, float duration = 0f)
        {
            CameraTargets.RemoveAll(t => t.TargetTransform == targetTransform);
        }

        public void RemoveAllCameraTargets(float duration = 0f)
        {
            CameraTargets.Clear();
        }

        public void MoveCameraInstantlyToPosition(Vector2 cameraPos)
        {
            var camera = Driven(this).transform;
            camera.position = new Vector3(cameraPos.x, cameraPos.y, camera.position.z);
        }
    }

    public class ProCamera2DPanAndZoom : MonoBehaviour
    {
        public Vector2 DragPanSpeedMultiplier = Vector2.one;
        private Transform panTarget;

        private void OnEnable()
        {
            panTarget = panTarget != null ? panTarget : new GameObject("PC2DPanTarget").transform;
            panTarget.position = ProCamera2D.Driven(this).transform.position;
            GetComponent<ProCamera2D>().AddCameraTarget(panTarget);
        }

        private void OnDisable()
        {
            GetComponent<ProCamera2D>().RemoveCameraTarget(panTarget);
        }
    }

    public class ProCamera2DPixelPerfect : MonoBehaviour
    {
        public float PixelsPerUnit = 32f;
        public Vector2 TargetViewportSizeInPixels = new Vector2(80f, 50f);
        public float Zoom = 1f;

        public void ResizeCameraToPixelPerfect()
        {
            ProCamera2D.Driven(this).orthographicSize = TargetViewportSizeInPixels.y / (2f * PixelsPerUnit * Mathf.Max(Zoom, 1f));
        }
    }

    /// <summary>
    /// In this stub the boundaries are only held; ProCamera2D's extension also keeps the camera
    /// inside them.
    /// </summary>
    public class ProCamera2DNumericBoundaries : MonoBehaviour
    {
        public float TopBoundary;
        public float BottomBoundary;
        public float LeftBoundary;
        public float RightBoundary;
    }
}
