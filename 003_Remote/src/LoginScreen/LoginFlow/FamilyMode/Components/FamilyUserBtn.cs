/*
 * One button per family user. Zenject's factory injects the user stub, and Construct stores it,
 * shows it through the icon and creates the select and remove events. Construct also records the
 * background's anchored position so that hovering can slide the background out and back. A click
 * on the button raises the select event and the remove button raises the remove event, both
 * carrying the stored user. Destroying the object drops every listener on both events.
 */
using DG.Tweening;
using LoginScreen.LoginFlow.FamilyMode.Components;
using Remote.Family;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Zenject;

namespace LoginScreen.LoginFlow.FamilyMode.Components
{
    public class FamilyUserBtn : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler
    {
        [SerializeField] private RectTransform backgroundTransform;
        [SerializeField] private FamilyUserIcon familyUserIcon;
        [SerializeField] private Button removeBtn;

        private readonly Vector3 pointerEnterPosition = new Vector3(-22f, 10f, 0f);
        private Vector3 initialBackgroundPosition;
        private Tweener tweener;

        private FamilyUserStub user;

        public FamilyUserStubEvent UserRemoveEvent { get; private set; }
        public FamilyUserStubEvent UserSelectedEvent { get; private set; }

        [Inject]
        private void Construct(FamilyUserStub user)
        {
            this.user = user;

            UserRemoveEvent = new FamilyUserStubEvent();
            UserSelectedEvent = new FamilyUserStubEvent();

            // Read at injection, before any hover tween moves the background, so that pointer exit
            // always returns to the layout position rather than a mid-tween one.
            initialBackgroundPosition = backgroundTransform.anchoredPosition;

            familyUserIcon.User = user;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            UserSelectedEvent?.Invoke(user);
        }

        public class Factory : PlaceholderFactory<FamilyUserStub, FamilyUserBtn>
        {
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            // Killing the running tween first stops the enter and exit tweens from fighting when
            // the pointer moves in and out quickly. Enter takes 0.85 s and exit takes 0.5 s.
            tweener?.Kill();
            tweener = backgroundTransform.DOAnchorPos(pointerEnterPosition, 0.85f);
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            tweener?.Kill();
            tweener = backgroundTransform.DOAnchorPos(initialBackgroundPosition, 0.5f);
        }

        private void OnDestroy()
        {
            UserRemoveEvent.RemoveAllListeners();
            UserSelectedEvent.RemoveAllListeners();
        }

        private void Start()
        {
            // The remove click passes the same user reference that Construct received, so
            // listeners get the stub this button was built for.
            removeBtn.onClick.AddListener(() => { UserRemoveEvent?.Invoke(user); });
        }
    }
    
    

    /// <summary>
    /// Concrete UnityEvent subclass carrying a FamilyUserStub, used for both the select and remove
    /// events.
    /// </summary>
    public class FamilyUserStubEvent : UnityEvent<FamilyUserStub>
    {
    }
}
