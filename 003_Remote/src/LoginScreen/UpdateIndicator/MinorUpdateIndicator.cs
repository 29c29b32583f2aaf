/*
 * Minor update notice shown on the start screens of the login popup. It reads the update already
 * known at Start and also listens for later checks.
 */
using LoginScreen.LoginFlow;
using UnityEngine;
using Zenject;

namespace LoginScreen.UpdateIndicator
{
	public class MinorUpdateIndicator : MonoBehaviour
	{
		[SerializeField] private I2.Loc.LocalizationParamsManager localizationParams;
		[SerializeField] private I2.Loc.Localize localize;

		private bool hasBeenShown;

		private LoginPopupModel popupModel;
		private ClientUpdateManager updateManager;
		
		
		[Inject]
		private void Construct(ClientUpdateManager updateManager, LoginPopupModel popupModel)
		{
			this.updateManager = updateManager;
			updateManager.ClientNeedsUpdateEvent += OnClientNeedsUpdate;
			this.popupModel = popupModel;
		}

		private void Start()
		{
			// Covers a check that finished before this object started, since the event would have
			// fired earlier.
			CheckForUpdate(updateManager.Update);
		}

		private void OnDestroy()
		{
			updateManager.ClientNeedsUpdateEvent -= OnClientNeedsUpdate;
			popupModel.StateChangeEvent -= OnStateChanged;
		}

		private void OnClientNeedsUpdate(object sender, ClientUpdateManager.ClientUpdate update)
		{
			CheckForUpdate(update);
		}

		private void CheckForUpdate(ClientUpdateManager.ClientUpdate update)
		{
			// Any non-minor result hides the notice, even after it was shown once.
			if (update.UpdateType != ClientUpdateManager.UpdateType.MINOR)
			{
				gameObject.SetActive(false);
			}
			else if (!hasBeenShown)
			{
				// hasBeenShown keeps the state handler from being added twice when the event
				// repeats.
				hasBeenShown = true;
				gameObject.SetActive(true);
				localizationParams.SetParameterValue("version", update.VersionNumber);
				localize.Term = "updateindicator_minor_version";
				popupModel.StateChangeEvent += OnStateChanged;
			}
		}

		private void OnStateChanged(object sender, LoginPopupModel.LoginPopupState state)
		{
			// Once shown, visibility follows the popup: only LoginStart and Family_PickUser keep
			// it on.
			gameObject.SetActive(state == LoginPopupModel.LoginPopupState.LoginStart || state == LoginPopupModel.LoginPopupState.Family_PickUser );
		}
	}
}
