/*
 * Camera for the world editor. It focuses a single transform through ProCamera2D with pan input
 * off, and hands control back to panning when targets are removed. It turns drag panning on or off
 * from the state model's draggable event, unsubscribing when destroyed.
 */
using RSG;
using UnityEngine;
using Com.LuisPedroFonseca.ProCamera2D;
using SceneObjectManagement;
using Utils.Timer;
using Zenject;

namespace Isometric.Cameras
{
    public class WECamera : BaseGameCamera, IGameCamera
    {
        private ITimer timer;

        private IStateModel stateModel;
        
        [Inject]
        public void Construct(IStateModel stateModel, ITimer timer)
        {
            this.stateModel = stateModel;
            stateModel.CameraDraggableChangedEvent += OnCameraDraggableChanged;
            this.timer = timer;
        }

        public IPromise MoveToObject(Transform targetTransform, float duration = 0f)
        {
            PanScript.enabled = false;

            proCam.RemoveAllCameraTargets();
            // The same duration is given to ProCamera2D and to the timer, so the returned promise
            // resolves after that interval.
            proCam.AddCameraTarget(targetTransform, 1, 1, duration);
            
            return timer.WaitFor(duration);
        }
        
        public void RemoveTargets()
        {
            proCam.RemoveAllCameraTargets();
            PanScript.enabled = true;
        }

        private void OnDestroy()
        {
            stateModel.CameraDraggableChangedEvent -= OnCameraDraggableChanged;
        }

        private void OnCameraDraggableChanged(object sender, bool enabled)
        {
            // A zero multiplier stops drag panning without disabling the pan script.
            PanScript.DragPanSpeedMultiplier = enabled ? new Vector2(1.8f, 1.8f) : new Vector2(0f, 0f);
        }
    }
}
