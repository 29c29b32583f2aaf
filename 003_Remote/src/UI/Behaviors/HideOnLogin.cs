/*
 * Hides this object when a login event arrives and the login manager reports LoggedIn, and shows
 * it again on logout. Handlers are attached at injection and detached in OnDestroy, so the manager
 * stops calling into a destroyed object.
 */
using Events;
using Remote;
using UnityEngine;
using Users;
using Users.Interfaces;
using Zenject;

namespace UI.Behaviors
{
	public class HideOnLogin : MonoBehaviour
	{
		ILoginManager loginManager;

		[Inject]
		public void Construct(ILoginManager loginManager)
		{
			this.loginManager = loginManager;
			this.loginManager.OnLogin += OnLogin;
			this.loginManager.OnLogout += OnLogout;
		}

		public void OnDestroy()
		{
			loginManager.OnLogin -= OnLogin;
			loginManager.OnLogout -= OnLogout;
		}

		private void OnLogout(object sender, System.EventArgs e)
		{
			gameObject.SetActive(true);
		}

		private void OnLogin(object sender, EventArgs<IPlayer> e)
		{
			if (loginManager.LoggedIn)
			{
				gameObject.SetActive(false);
			}
		}
	}
}
