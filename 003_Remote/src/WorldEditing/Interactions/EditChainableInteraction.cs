/*
 * Manages world-edit events for chainable objects. It shows or hides the chain controls through
 * ChainableControlManager and asks ChainableWorldObjectBehavior to link each piece with its
 * neighbours. Starting a drag sets needsToConnect, and the next PlacedByUser or Deselect acts on
 * that flag. Deselect then clears it, so one drag leads to at most one connect pass from Deselect.
 */
using UnityEngine;
using WorldEditing.Behavior.Dragging;
using WorldEditing.Managers;
using WorldEditing.Models;
using WorldObject;
using Zenject;

namespace WorldEditing.Interactions
{
	public class EditChainableInteraction : BaseWorldEditInteraction
	{
		private ChainableWorldObjectBehavior chainableBehavior;
		private ChainableControlManager chainableControlManager;
		private ChainablePositionValidator chainablePositionValidator;
		private WEObjectModel objectModel;
		/// <summary>
		/// Set by StartCloseDrag and cleared only in Deselect, so PlacedByUser can see it on
		/// several calls within one selection.
		/// </summary>
		private bool needsToConnect;
		
		[Inject]
		private void Construct(ChainableWorldObjectBehavior chainableBehavior, ChainablePositionValidator chainablePositionValidator, 
			ChainableControlManager chainableControlManager, WEObjectModel objectModel)
		{
			this.chainableBehavior = chainableBehavior;
			this.chainableControlManager = chainableControlManager;
			this.objectModel = objectModel;
			this.chainablePositionValidator = chainablePositionValidator;
		}

		public override void Select()
		{
			chainableBehavior.CheckIfConnectionNearby(true, true);
			chainableControlManager.AddControls(GetComponent<IsoTools.IsoObject>());

			// An object whose model is not yet confirmed gets its controls added but kept hidden.
			if (!objectModel.Confirmed)
			{
				chainableControlManager.HideControl(true);
			}
		}

		public override void Deselect()
		{
			chainableControlManager.HideControl(false);

			if (needsToConnect)
			{
				// ConnectToAdjacent runs as a coroutine on this component, so the connection can
				// finish over later frames after Deselect returns.
				StartCoroutine(chainableBehavior.ConnectToAdjacent());
			}

			needsToConnect = false;
		}

		public override void UserPlacesObjectFirstTime()
		{
			// A first-time placement always tries to connect, whatever the value of
			// needsToConnect.
			StartCoroutine(chainableBehavior.ConnectToAdjacent());
		}

		public override void PlacedByUser()
		{
			if (needsToConnect)
			{
				chainableBehavior.PlaceAtConnection();
			}
		}

		public override bool TryConfirmPosition()
		{
			// Returns false here as well, so a chainable object never confirms its position
			// through this hook.
			return false;
		}

		public override void StartCloseDrag()
		{
			// Controls stay hidden while the piece is dragged. The flag makes the next placement
			// or deselect connect the piece where it lands.
			chainableControlManager.HideControl(true);
			needsToConnect = true;
		}

		public override void Cancel()
		{
			chainableControlManager.HideControl(true);
		}

		public override void Trash()
		{
			chainableControlManager.HideControl(true);
			chainableBehavior.CheckIfConnectionNearby(true, false);
			chainableBehavior.ConnectPreviousOnes();
			
			if (chainablePositionValidator)
			{
				GetComponent<ChainableWorldObjectBehavior>().ConnectPreviousOnes();
			}
		}
	}
}
