/*
 * Saves what a student types for a world object and turns it into that object's bark. The view
 * reports keystrokes, a 30-second autosave tick and the window closing. A keystroke only updates
 * the model's CurrentText. An autosave tick, or a close that is not a cancel, runs
 * UploadTextEntry. That compares the input field with the latest saved student text, adds a
 * revision and bark result (or removes both when the text is empty), and then saves the entry.
 * needToSave is the shared flag that tells a cancel apart from a confirm.
 */
using System;
using Analytics;
using Database.Rules;
using AI;
using I2.Loc;
using Remote.WebServices.Responses.DataModels;
using TextManagement;
using TextManagement.Command;
using TriggerSystem;
using TriggerSystem.TriggerData;
using UnityEngine;
using Utils;
using WorldEditing.Commands;
using WorldEditing.Managers;
using WorldEditing.UIElements.TopPanel;
using Utils.Timer;
using WorldEditing.WriteAsYouBuild;
using WorldObject;
using Zenject;
using TriggerSystem.Factories;

namespace WorldEditing.UIElements.TextEditor {

	public class TextEditorController : ITextEditor {

		private readonly WorldObjectBarkTriggerResultFactory barkTriggerResultFactory;
		private readonly TextEditorModel model;
		private readonly SaveTextEntryCommand.Factory saveTextEntryCommandFactory;
		private readonly ITimer timer;
		private readonly TextEntry textEntry;
		private readonly ITextEntryManager textEntryManager;
		private readonly WEUIManager uiManager;
		private readonly WordCountController wordCount;
		private readonly IWorldObject worldObject;
		private readonly WriteAsYouBuildController writeAsYouBuildController;

		private IChallengeProvider challengeProvider;
		private TextEditorView view;
		private bool needToSave = true;

		/// <summary>
		/// The world object's icon is copied into the model here so the view's Start can show it.
		/// Every keystroke, the autosave tick and the window close are hooked before the window is
		/// ever shown.
		/// </summary>
		public TextEditorController(TextEditorView view,
			TextEditorModel model,
			TextEntry textEntry,
			IWorldObject worldObject,
			ITextEntryManager textEntryManager,
			IAnalyticsManager analyticsManager,
			WordCountController wordCount,
			WEUIManager uiManager,
			WorldObjectBarkTriggerResultFactory barkTriggerResultFactory,
			SaveTextEntryCommand.Factory saveTextEntryCommandFactory,
			[InjectOptional] WriteAsYouBuildController writeAsYouBuildController
		) {
			this.model = model;
			this.view = view;
			this.textEntry = textEntry;
			this.wordCount = wordCount;
			this.uiManager = uiManager;
			this.textEntryManager = textEntryManager;
			this.barkTriggerResultFactory = barkTriggerResultFactory;
			this.saveTextEntryCommandFactory = saveTextEntryCommandFactory;
			this.worldObject = worldObject;
			this.writeAsYouBuildController = writeAsYouBuildController;

			model.Icon = worldObject.Icon;

			view.WindowClosed += OnClosedWindow;
			view.AutoSaveTextEvent += OnAutoSaveTextEvent;
			view.InputField.onValueChanged.AddListener(OnTextValueChanged);

			analyticsManager.SendCustomEvent("TextEditorOpened");
		}

		private void OnAutoSaveTextEvent(object sender, EventArgs e) {
			UploadTextEntry();
		}

		public void ShowEditTrigger() {
			uiManager.ShowWindow(view);
		}

		/// <summary>
		/// This is the cancel path. Clearing needToSave before hiding makes OnClosedWindow skip the
		/// upload, so text typed since the last autosave is not saved.
		/// </summary>
		public void Close() {
			needToSave = false;
			uiManager.HideWindow(view);
		}

		/// <summary>
		/// needToSave stays true here, so when the view raises WindowClosed the current text is
		/// uploaded.
		/// </summary>
		public void Confirm() {
			uiManager.HideWindow(view);
		}

		private void OnTextValueChanged(string text) {
			model.CurrentText = text;
		}

		/// <summary>
		/// Uploads at most once per close, then unhooks both view events and drops the view
		/// reference. The upload must come first because UpdateBark reads the view's input field.
		/// </summary>
		private void OnClosedWindow(object sender, EventArgs e) {
			if (needToSave) {
				UploadTextEntry();
			}

			view.WindowClosed -= OnClosedWindow;
			view.AutoSaveTextEvent -= OnAutoSaveTextEvent;
			view = null;
		}

		private void UploadTextEntry() {
			// This runs before the check below so that edited text has already added its new
			// revision when Revisions is inspected.
			UpdateBark();

			// if TextEntry.Revision is null, then there is no change and we should stop this method here
			if(textEntry.Revisions == null || textEntry.Revisions.Count == 0) {
				return;
			}

			// A failed save is passed to Debug.LogException through Catch instead of being thrown
			// back into the UI event.
			saveTextEntryCommandFactory.Create(textEntry).Execute().Catch(Debug.LogException);
		}

		/// <summary>
		/// Example: saved student text "Hi" and field text "Hi there" take the else branch: a new
		/// revision is added, the entry is inserted and a bark result is attached. Clearing the
		/// field to "" removes the entry and every BarkResult on the object. Identical text returns
		/// before any analytics, manager or trigger call.
		/// </summary>
		private void UpdateBark() {

			string currentText = view.InputField.text;

			// if the text hasn't been modified, then we should just stop here
			if(model.StudentText == currentText) { return; }

			//Write As You Build Analytics
			writeAsYouBuildController?.TextChange(model.StudentText, currentText, worldObject);
			
			// if text is removed (length equals zero) remove the current textEntry and remove the bark result
			if(currentText == "") {
				// remove from the textEntryManager the current textEntry because it is now obsolete
				textEntryManager.RemoveEntry(textEntry);
				// find the current BarkResult and Remove it
				((ITriggerable)worldObject).RemoveTriggerResultData(x => x.ResultType == ResultType.BarkResult);
			} else {
				textEntry.AddStudentRevision(currentText);
				textEntryManager.InsertEntry(textEntry);
				((ITriggerable)worldObject).AddTriggerResultData(barkTriggerResultFactory.Create(textEntry,
					WorldObjectUtils.GetWorldObjectType(worldObject)));
			}
			
			// This runs after either branch so the top-panel total reflects the insert or the
			// removal.
			wordCount.UpdateWordCount();
		}

		/// <summary>
		/// Its two runtime parameters are the text entry and the world object that the editor opens
		/// with.
		/// </summary>
		public class Factory : PlaceholderFactory<TextEntry, IWorldObject, ITextEditor> {
		}

	}

}
