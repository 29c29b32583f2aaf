/*
 * Base for the game cameras: holds the ProCamera2D reference and its pan-and-zoom script, which
 * Construct looks up at injection time.
 */
using UnityEngine;
using Com.LuisPedroFonseca.ProCamera2D;
using Zenject;

namespace Isometric.Cameras
{
    public class BaseGameCamera : MonoBehaviour
    {
        [SerializeField]
        protected ProCamera2D proCam;
        
        protected ProCamera2DPanAndZoom PanScript;
        
        [Inject]
        public void Construct()
        {
            PanScript = proCam.GetComponent<ProCamera2DPanAndZoom>();
        }
        
        public void MoveToPosition(Vector3 targetPos)
        {
            // Pan input is switched off around the instant move and restored afterward.
            PanScript.enabled = false;
            ProCamera2D.Instance.MoveCameraInstantlyToPosition(targetPos);
            PanScript.enabled = true;
        }
    }
}
