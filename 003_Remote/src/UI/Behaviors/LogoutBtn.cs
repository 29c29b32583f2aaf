/*
 * On click, logs the user out through the injected login manager. In Awake, the button deactivates
 * itself when no user is logged in.
 */
using Remote;
using UnityEngine;
using UnityEngine.EventSystems;
using Zenject;

namespace UI.Behaviors
{
    public class LogoutBtn : MonoBehaviour, IPointerClickHandler
    {
        private ILoginManager loginManager;

        [Inject]
        public void Construct(ILoginManager loginManager)
        {
            this.loginManager = loginManager;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            loginManager.Logout();
        }

        public void Awake()
        {
            if (!loginManager.LoggedIn)
                gameObject.SetActive(false);
        }
    }
}
