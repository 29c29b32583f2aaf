/*
 * Drives the play-mode camera through ProCamera2D target following. Callers focus it on a
 * transform or on the followed character, with optional offsets and a duration after which follow
 * smoothing is switched off; the returned promise resolves when that duration has elapsed. It
 * listens to the play-mode state model. When interaction with objects is disabled it drops all
 * targets and lets the player pan, and when interaction returns it refocuses the character.
 */
using RSG;
using UnityEngine;
using Com.LuisPedroFonseca.ProCamera2D;
using PlayMode;
using Utils;
using Utils.Timer;
using WorldObject.Player;
using Zenject;
using Object = UnityEngine.Object;

namespace Isometric.Cameras
{
    public class PlayModeCamera : BaseGameCamera, IGameCamera
    {
        /// <summary>
        /// Offsets restored whenever targets are removed; Start also applies the Y default.
        /// </summary>
        private const float DEFAULT_Y_OFFSET = 1.7f;
        private const float DEFAULT_X_OFFSET = 0f;

        private IPlayerCharacter characterToFollow;
        private PlayModeStateModel stateModel;
        private ITimer timer;

        public Camera MainCamera { get; private set; }

        [Inject]
        public void Construct(ITimer timer, PlayModeStateModel stateModel)
        {
            this.timer = timer;
            this.stateModel = stateModel;

            MainCamera = Camera.main;

            stateModel.CanInteractWithObjectsChangedEvent += OnCanInteractWithObjectsChanged;
        }


        /// <summary>
        /// Setting a character snaps the camera straight to it and then makes it the single follow
        /// target. The value must be non-null because its Transform is read at once.
        /// </summary>
        public IPlayerCharacter CharacterToFollow {
            get
            {
                return characterToFollow;
            }
            set
            {
                characterToFollow = value;

                proCam.MoveCameraInstantlyToPosition(characterToFollow.Transform.position);

                MoveToCharacter();
            }
        }

        public IPromise MoveToObject(Transform targetTransform, float duration = 0f)
        {
            return MoveToObject(targetTransform, null, null, duration);
        }
        
        public void RemoveTargets()
        {
            proCam.RemoveAllCameraTargets();
            
            proCam.OffsetY = DEFAULT_Y_OFFSET;
            proCam.OffsetX = DEFAULT_X_OFFSET;
        }

        /// <summary>
        /// Pan input stays disabled after this call until interaction is switched off. Example: a
        /// null yOffset with xOffset 2 gives OffsetX 2 and OffsetY 1.7.
        /// </summary>
        public IPromise MoveToObject(Transform targetTransform, float? xOffset, float? yOffset, float duration = 0f)
        {
            PanScript.enabled = false;
            
            RemoveTargets();
            
            proCam.OffsetX = xOffset ?? DEFAULT_X_OFFSET;
            proCam.OffsetY = yOffset ?? DEFAULT_Y_OFFSET;
            
            proCam.AddCameraTarget(targetTransform, 1, 1);

            proCam.HorizontalFollowSmoothness = .1f;
            proCam.VerticalFollowSmoothness = .1f;

            // This WaitFor is necessary because ProCamera repositions the target camera to a bounds,
            // but revokes it later. So we have to wait until the camera stops moving until we can move it again
            return timer.WaitFor(duration).Then(() =>
            {
                proCam.HorizontalFollowSmoothness = 0f;
                proCam.VerticalFollowSmoothness = 0f;
            });
        }

        private void OnCanInteractWithObjectsChanged(object sender, System.EventArgs e)
        {
            if (!stateModel.CanInteractWithObjects)
            {
                RemoveTargets();
                PanScript.enabled = true;
            }
            else
            {
                MoveToCharacter();
            }
        }

        private void Start()
        {
            proCam.OffsetY = DEFAULT_Y_OFFSET;
        }

        /// <summary>
        /// Requires CharacterToFollow to have been set, since it reads its Transform.
        /// </summary>
        public IPromise MoveToCharacter(float duration = 0f)
        {
            return MoveToObject(characterToFollow.Transform, duration);
        }
    }
}
