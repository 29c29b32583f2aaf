/*
 * Base for components that keep one group of a character's sprites in step with an appearance
 * model and an orientation model. Subclasses supply four hooks that subscribe or unsubscribe their
 * handlers, and this class decides when they run. On enable it clears and then adds, for
 * appearance first and then orientation. On disable it clears both, and it also clears and re-adds
 * appearance whenever AppearanceModel is reassigned. Each clear is skipped until its matching add
 * has run once, which two flags track. ChangePart and FlipSide are shared helpers for attaching a
 * part into a container and turning a two-sided part to its front or back.
 */
using UnityEngine;
using Utils.ExposedProperties;

namespace Character.Controller
{
    [ExecuteInEditMode]
    public abstract class BaseCharacterController : ExposableMonobehavior
    {
        [HideInInspector]
        [SerializeField]
        protected Models.CharacterAppearanceModel appearanceModel;

        [Zenject.Inject]
        public void Construct(WorldObject.Base.IOrientationModel worldObjectModel)
        {
            WorldObjectModel = worldObjectModel;
        }

        /// <summary>
        /// Set by Zenject through Construct; while it is null, AddOrientationListener does nothing.
        /// </summary>
        protected WorldObject.Base.IOrientationModel WorldObjectModel;

        private bool isListening;
        private bool isListeningOrientation;

        protected abstract void ClearOrientationListenerImplementation();

        protected abstract void AddOrientationListenerImplementation();

        protected abstract void ClearAppearanceListenerImplementation();

        protected abstract void AddAppearanceListenerImplementation();

        private void OnEnable()
        {
            // Clearing first keeps handlers from being registered twice when the component is
            // enabled again.
            ClearAppearanceListeners();
            AddAppearanceListeners();
            ClearOrientationListener();
            AddOrientationListener();
        }

        private void OnDisable()
        {
            ClearAppearanceListeners();
            ClearOrientationListener();
        }

        [ExposeProperty]
        public Models.CharacterAppearanceModel AppearanceModel
        {
            get => appearanceModel;
            set
            {
                // Unsubscribes from the old model before the field changes, because the hooks
                // reach the model through this property.
                ClearAppearanceListeners();
                appearanceModel = value;
                AddAppearanceListeners();
            }
        }

        private void ClearAppearanceListeners()
        {
            if (AppearanceModel != null && isListening)
                ClearAppearanceListenerImplementation();
        }

        private void AddAppearanceListeners()
        {
            if (AppearanceModel != null)
            {
                AddAppearanceListenerImplementation();

                isListening = true;
            }
        }

        private void ClearOrientationListener()
        {
            if (isListeningOrientation)
                ClearOrientationListenerImplementation();
        }

        private void AddOrientationListener()
        {
            if (WorldObjectModel == null)
                return;

            AddOrientationListenerImplementation();

            isListeningOrientation = true;
        }

        /// <summary>
        /// Returns whatever AttachPart yields, or null when the container is missing or destroyed.
        /// </summary>
        protected GameObject ChangePart(GameObject sourceGameOb, ChangeableParts.HasChangeableParts container)
        {
            if (container)
                return container.AttachPart(sourceGameOb);

            return null;
        }

        protected void FlipSide(GameObject gameob, bool isFront)
        {
            if (!gameob)
                return;

            var twoSided = gameob.GetComponent<ChangeableParts.TwoSided.BaseTwoSidedObject>();

            if (twoSided != null)
            {
                if (isFront)
                    twoSided.FaceFront();
                else
                    twoSided.FaceBack();
            }
        }
    }
}
