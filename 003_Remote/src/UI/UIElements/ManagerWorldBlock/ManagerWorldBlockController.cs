/*
 * Connects one world's block view to its model, turning the view's button events into state
 * changes and web operations. The State property maps each enum value to a view transition, and
 * canMinimize stops header clicks from collapsing the block while editing. SaveWorld copies the
 * view's text into the model, then sends an update or a put depending on whether the model already
 * has an ID. LoadWorld fetches the world with its sub-worlds and changes scene. Dispose removes
 * the handlers the constructor added and then raises OnDisposed.
 */
using System;
using RSG;
using UnityEngine;
using Worlds.Data;
using Worlds.Interfaces;
using Object = UnityEngine.Object;
using Remote.WebServices.Operations;
using Remote.WebServices.Responses.DataModels;
using SceneChange;
using UI.Behaviors.SliderButton;
using UI.UIElements.ButtonMenu.IslandSizeButtonMenu;
using UI.UIElements.Challenges;
using UI.UIElements.Popup;
using Users.Interfaces;
using Utils;
using Utils.Timer;
using Worlds.Models;
using I2.Loc;
using Zenject;

namespace UI.UIElements.ManagerWorldBlock
{
	public class ManagerWorldBlockController : IWorldBlock, IDisposable
	{
		public class Factory : PlaceholderFactory<WorldEntity, ManagerWorldBlockController> { }

		#region Public Events
		public event EventHandler OnSaved;

		public event EventHandler OnDisplayUpdated;

		public event EventHandler OnDisposed;
		#endregion Public Events

		#region Constructors

		/// <summary>
		/// A model ID of zero marks a world that has not been saved yet. For such a world the block
		/// enters edit mode and locks minimizing after the next fixed update, not during
		/// construction.
		/// </summary>
		public ManagerWorldBlockController(ManagerWorldBlockView view,
			IWorldModel model,
			IUser user,
			IUIManager uiManager,
			ITimer timer,
			IGetWorldOperation getWorldOperation,
			IUpdateWorldOperation updateWorldOperation,
			IDeleteWorldOperation deleteWorldOperation,
			IPutWorldOperation putWorldOperation,
			SceneChangeManager sceneChangeManager)
		{
			this.view = view;
			this.model = model;
			this.user = user;
			this.uiManager = uiManager;
			this.getWorldOperation = getWorldOperation;
			this.sceneChangeManager = sceneChangeManager;
			this.updateWorldOperation = updateWorldOperation;
			this.deleteWorldOperation = deleteWorldOperation;
			this.putWorldOperation = putWorldOperation;

			this.view.PlayButtonClicked += OnPlayButtonClicked;
			this.view.HeaderButtonClicked += OnHeaderButtonClicked;
			this.view.ToggledEvent += OnPublicSliderToggled;
			this.view.TrashButtonClicked += OnTrashClicked;
			this.view.EditButtonClicked += OnEditClicked;
			this.view.OkButtonClicked += OnOkClicked;
			this.view.CancelEditButtonClicked += OnCancelEditClicked;

			if (model.ID == 0)
			{
				timer.WaitForFixedUpdate().Then(() =>
				{
					State = ManagerWorldBlockState.WorldEdit;
					canMinimize = false;
				}).Catch(Debug.LogException);
			}
		}

		/// <summary>
		/// Assigning the current state is ignored, so view transitions run only on real changes. A
		/// value with no case throws ArgumentOutOfRangeException.
		/// </summary>
		private ManagerWorldBlockState State
		{
			get
			{
				return state;
			}
			set
			{
				if (state == value)
				{
					return;
				}

				state = value;
				switch (state)
				{
					case ManagerWorldBlockState.Closed:
						view.Collapse();
						break;
					case ManagerWorldBlockState.WorldDescription:
						view.ShowDescription();
						break;
					case ManagerWorldBlockState.WorldEdit:
						view.ShowEdit();
						break;
					case ManagerWorldBlockState.Classroom:
						view.ShowClassroom();
						break;
					default:
						throw new ArgumentOutOfRangeException();
				}
			}
		}

		#endregion Constructors

		#region Public Methods

		public void Dispose()
		{

			view.PlayButtonClicked -= OnPlayButtonClicked;
			view.HeaderButtonClicked -= OnHeaderButtonClicked;
			view.ToggledEvent -= OnPublicSliderToggled;
			view.TrashButtonClicked -= OnTrashClicked;
			view.EditButtonClicked -= OnEditClicked;
			view.OkButtonClicked -= OnOkClicked;
			view.CancelEditButtonClicked -= OnCancelEditClicked;
			OnDisposed?.Invoke(this, EventArgs.Empty);
		} // End of Dispose Method

		public Transform Transform
		{
			get
			{
				return view.transform;
			}
		}
		#endregion Public Methods

		#region Event handlers

		/// <summary>
		/// The state and minimizing change only after the save resolves. If the save fails, the
		/// block stays in edit mode and the exception is logged.
		/// </summary>
		private void OnOkClicked(object sender, EventArgs e)
		{
			SaveWorld().Then(() =>
			{
				State = ManagerWorldBlockState.WorldDescription;
				canMinimize = true;
			}).Catch(Debug.LogException);
		}

		/// <summary>
		/// For a saved world, cancelling returns to the description. For an unsaved world (ID 0)
		/// there is nothing to return to, so the view's GameObject is destroyed.
		/// </summary>
		private void OnCancelEditClicked(object sender, EventArgs e)
		{
			canMinimize = true;
			if (model.ID != 0)
			{
				State = ManagerWorldBlockState.WorldDescription;
				return;
			}

			Object.Destroy(view.gameObject);
		}

		private void OnEditClicked(object sender, EventArgs e)
		{
			State = ManagerWorldBlockState.WorldEdit;
			canMinimize = false;
		}

		/// <summary>
		/// The delete request is sent only after the user confirms the yes/no popup. The view is
		/// destroyed only after the delete resolves.
		/// </summary>
		private void OnTrashClicked(object sender, EventArgs e)
		{
			uiManager.ShowYesNoPopup(
				LocalizationManager.GetTranslation("irreversible_popup_warning"),
				BearPopUp.BearType.WriterAnimated)
				.Then(() =>
				{
					deleteWorldOperation.WorldId = model.ID;
					return deleteWorldOperation.Send();
				}).Then(entity =>
				{
					Object.Destroy(view.gameObject);
				}).Catch(Debug.LogException);
		} // End of OnTrashClicked Method

		/// <summary>
		/// Turning the world public is refused while it has no sub-worlds: a warning popup appears,
		/// the slider is switched back when the sender is an EventSliderButton, and nothing is
		/// saved. Every other toggle sets model.Public, saves, and then shows a confirmation.
		/// </summary>
		private void OnPublicSliderToggled(object sender, bool toggledOn)
		{
			if (toggledOn && model.SubWorldIDs.Count == 0)
			{
				uiManager.ShowOkPopup(LocalizationManager.GetTranslation("uncreated_world_public_warning"), BearPopUp.BearType.None);
				if (sender is EventSliderButton slider)
				{
					slider.ToggledOn = false;
				}
				return;
			}

			model.Public = toggledOn;
			SaveWorld().Then(() =>
			{
				uiManager.ShowSmallBearPopUp(LocalizationManager.GetTranslation(model.Public ? "teacher_world_public" : "teacher_world_private"), BearPopUp.BearType.SmallRanger);
			}).Catch(Debug.LogException);
		} // End of OnPublicSliderToggled Method

		/// <summary>
		/// For example, with ID 0 the put operation is sent, and the returned entity is loaded into
		/// the model and OnSaved is raised. With a nonzero ID the update is sent and its result is
		/// dropped through ToIPromise.
		/// </summary>
		private IPromise SaveWorld()
		{
			model.Name = view.WorldName;
			model.Description = view.WorldDescription;
			model.IslandType = view.IslandBtnState;

			if (model.ID != 0)
			{
				updateWorldOperation.WorldEntity = model.ToEntity();
				return updateWorldOperation.Send().ToIPromise();
			}

			putWorldOperation.WorldEntity = model.ToEntity();
			return putWorldOperation.Send().Then(entity =>
			{
				model.FromEntity(entity);
				OnSaved?.Invoke(this, EventArgs.Empty);
			});
		}

		/// <summary>
		/// Toggles between Closed and an open state. For example, from Closed, the owner
		/// (model.UserID equals user.ID) gets WorldDescription and anyone else gets Classroom. From
		/// any open state, the block goes to Closed.
		/// </summary>
		private void OnHeaderButtonClicked(object sender, EventArgs e)
		{
			if (!canMinimize)
			{
				return;
			}

			var newState = model.UserID == user.ID ? ManagerWorldBlockState.WorldDescription : ManagerWorldBlockState.Classroom;
			State = State == ManagerWorldBlockState.Closed ? newState : ManagerWorldBlockState.Closed;
		} // End of OnHeaderButtonClicked Method

		/// <summary>
		/// launchingWorld ignores repeated play clicks while a load is in progress. It is reset
		/// only on failure, because success changes the scene. Only name and description are
		/// compared to decide whether to save first.
		/// </summary>
		private void OnPlayButtonClicked(object sender, EventArgs e)
		{
			if (launchingWorld)
			{
				return;
			}

			launchingWorld = true;

			var unsavedChanges = model.Name != view.WorldName || model.Description != view.WorldDescription;
			(unsavedChanges ? SaveWorld().Then(LoadWorld) : LoadWorld()).Catch(ex =>
			{
				Debug.LogException(ex);
				launchingWorld = false;
			});
		}
		#endregion Event handlers

		#region Private Methods
		/// <summary>
		/// Sub-worlds are requested with the world. After the model is refreshed, the owner is sent
		/// to the Manager scene and other users to Classroom.
		/// </summary>
		private IPromise LoadWorld()
		{
			getWorldOperation.PopulateSubWorlds = true;
			getWorldOperation.WorldId = model.ID;

			return getWorldOperation.Send().Then(entity =>
			{
				model.FromEntity(entity);
				var sceneState = user.ID == model.UserID ? GameScene.Manager : GameScene.Classroom;
				sceneChangeManager.ChangeScene(sceneState, model, true);
			}).Catch(ex =>
			{
				Debug.LogException(ex);
				launchingWorld = false;
			});
		}

		#endregion Private Methods

		#region Private Members

		private readonly IDeleteWorldOperation deleteWorldOperation;
		private readonly IGetWorldOperation getWorldOperation;
		private readonly IWorldModel model;
		private readonly IPutWorldOperation putWorldOperation;
		private readonly SceneChangeManager sceneChangeManager;
		private readonly IUIManager uiManager;
		private readonly IUpdateWorldOperation updateWorldOperation;
		private readonly IUser user;
		private readonly ManagerWorldBlockView view;

		/// <summary>
		/// Stays false while the block is in edit mode, so header clicks cannot collapse it.
		/// </summary>
		private bool canMinimize = true;
		private bool launchingWorld;

		private ManagerWorldBlockState state;
		#endregion Private Members

		/// <summary>
		/// Closed is the enum's default value, so the block starts Closed, and the first assignment
		/// of Closed triggers no view call.
		/// </summary>
		private enum ManagerWorldBlockState
		{
			Closed,
			WorldDescription,
			WorldEdit,
			Classroom,
		}
	}
}
