/*
 * Global button that opens the text editor for the selected world object. It can also be used from
 * a text box. When enabled, it dims its image in intro mode unless the selected object is the
 * intro passage. A click resolves the target object, shows a blocking popup in intro mode for
 * anything but the passage, and otherwise runs OpenTextEditorCommand. isoMetadata and weStateModel
 * are optional injections that decide both the target and whether the click does anything.
 */
using System;
using Remote.WebServices.Responses.DataModels;
using Remote.WebServices.Responses.MixedEntities;
using TextManagement;
using TextManagement.Command;
using UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Utils;
using WorldEditing.Commands;
using WorldEditing.GameModes.IntroMode;
using WorldEditing.Models;
using WorldObject;
using Zenject;
using Worlds.Interfaces;

namespace WorldEditing.UIElements.TextEditor.Widgets {
	public class OpenTextEditorBtn : MonoBehaviour, IPointerClickHandler {
		[SerializeField] private Image image;
		private IntroBlockPopup.Factory blockPopupFactory;
		private ChallengeCombo currentChallengeCombo;
		private bool hasImage;

		private IsoMetadata isoMetadata;

		private SceneObjectManagement.PassageManager passageManager;
		private OpenTextEditorCommand textEditorCommand;
		private IUIManager uiManager;
		private WEStateModel weStateModel;
		private IWorld world;

		[Inject]
		private void Construct(
			OpenTextEditorCommand textEditorCommand,
			[InjectOptional] IsoMetadata isoMetadata,
			[InjectOptional] WEStateModel weStateModel,
			ChallengeCombo currentChallengeCombo,
			IUIManager uiManager,
			IntroBlockPopup.Factory blockPopupFactory,
			SceneObjectManagement.PassageManager passageManager,
			IWorld world) {
			this.textEditorCommand = textEditorCommand;
			this.isoMetadata = isoMetadata;
			this.weStateModel = weStateModel;
			this.currentChallengeCombo = currentChallengeCombo;
			this.uiManager = uiManager;
			this.blockPopupFactory = blockPopupFactory;
			this.passageManager = passageManager;
			this.world = world;
			// Whether the image is assigned is recorded here once. OnEnable relies on this flag to
			// skip colouring.
			if (image != null) {
				hasImage = true;
			}
		}

		private void OnEnable() {
			if (!hasImage) { return; }

			// Alpha 140 dims the button only when intro mode is on and a selected object exists
			// that is not the active sub-world's intro passage. Every other case, including no
			// state model or no selection, gets full opacity.
			if (currentChallengeCombo.Challenge.Rules.IntroMode &&
			    weStateModel != null &&
			    weStateModel.SelectedObject != null &&
			    weStateModel.SelectedObject.InstanceId != world.ActiveSubWorld.IntroPassage.InstanceId) {
				image.color = new Color32(255, 255, 255, 140);
			} else {
				image.color = new Color32(255, 255, 255, 255);
			}
		}

		public void OnPointerClick(PointerEventData eventData) {
			//This is a global button that triggers the text editor regardless if you clicked on an object or textbox
			if (weStateModel == null) { return; }

			// Object metadata, when injected, takes priority over the current selection.
			IWorldObject worldObject = isoMetadata == null ? weStateModel.SelectedObject : isoMetadata.WorldObject;

			// In intro mode the click compares against passageManager.PassageSW. OnEnable compares
			// against the sub-world's intro passage.
			if (currentChallengeCombo.Challenge.Rules.IntroMode &&
			    passageManager.PassageSW.InstanceId != worldObject.InstanceId) {
				uiManager.ShowWindow(blockPopupFactory.Create());
				return;
			}

			textEditorCommand.Param = worldObject;

			// Exceptions from the command are logged and not rethrown.
			try {
				textEditorCommand.Execute();
			} catch (Exception e) {
				Debug.LogException(e);
			}
		}

	}

}
