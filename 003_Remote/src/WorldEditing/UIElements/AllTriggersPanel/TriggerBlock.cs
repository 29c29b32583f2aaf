/*
 * A clickable UI row for one world object's text. A click passes the object to the
 * open-text-editor command. Construct stores its dependencies, subscribes to text updates and
 * refreshes the indicators at once. OnDestroy unsubscribes. If the text needs revision, the
 * teacher revision indicator shows. Otherwise, a recent revision shows the corrected indicator.
 * The comment indicator is set separately.
 */
using System;
using TextManagement;
using TextManagement.Command;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using WorldEditing.Commands;
using WorldObject;
using Zenject;

namespace WorldEditing.UIElements.AllTriggersPanel
{
	public class TriggerBlock : MonoBehaviour, IPointerClickHandler
	{
		[SerializeField] private GameObject teacherCommentIndicator;
		[SerializeField] private GameObject teacherRevisionIndicator;
		[SerializeField] private GameObject correctedRevisionIndicator;
		[SerializeField] public Sprite TextBubbleSprite;
		[SerializeField] public Button TextButton;

		private OpenTextEditorCommand openTextEditorCommand;
		private HasRecentCommentCommand.Factory recentCommentCommandFactory;
		private HasRecentRevisionCommand.Factory recentRevisionCommandFactory;
		private ITextEntryManager textEntryManager;
		private IWorldObject worldObject;

		public void OnPointerClick(PointerEventData eventData)
		{
			OpenEditTriggerTextWindow();
		}

		public virtual void Construct(OpenTextEditorCommand openTextEditorCommand, IWorldObject worldObject,
			ITextEntryManager textEntryManager, HasRecentRevisionCommand.Factory recentRevisionCommandFactory, HasRecentCommentCommand.Factory recentCommentCommandFactory)
		{
			this.worldObject = worldObject;
			this.openTextEditorCommand = openTextEditorCommand;
			this.textEntryManager = textEntryManager;
			this.recentRevisionCommandFactory = recentRevisionCommandFactory;
			this.recentCommentCommandFactory = recentCommentCommandFactory;

			// The refresh runs straight after subscribing, so the indicators match the current
			// text before any update event arrives.
			textEntryManager.OnTextUpdatedEvent += UpdateRevisionIcons;
			UpdateRevisionIcons();
		}

		public void OnDestroy()
		{
			textEntryManager.OnTextUpdatedEvent -= UpdateRevisionIcons;
		}

		private void OpenEditTriggerTextWindow()
		{
			// The command reads its target from the shared Param, so Param must be set just before
			// Execute.
			openTextEditorCommand.Param = worldObject;
			try {
				openTextEditorCommand.Execute();
			}
			catch (Exception e) {
				Debug.LogException(e);
			}
		}

		/// <summary>
		/// This overload matches the EventHandler signature so it can be subscribed to
		/// OnTextUpdatedEvent.
		/// </summary>
		protected void UpdateRevisionIcons(object sender, EventArgs e)
		{
			UpdateRevisionIcons();
		}

		private void UpdateRevisionIcons()
		{
			// Objects without a text entry keep the indicators in whatever state they already
			// have.
			if (worldObject.TextEntry == null)
				return;

			if (worldObject.TextEntry.NeedsRevision) {
				var button = GetComponent<Button>();
				// ColorBlock is a struct, so it is copied, edited and assigned back to the Button.
				var colors = button.colors;
				colors.highlightedColor = Constants.ColorPalette.RED_DEVIL;
				button.colors = colors;
			}

			if (worldObject.TextEntry.NeedsRevision) {
				teacherRevisionIndicator.SetActive(true);
				correctedRevisionIndicator.SetActive(false);
			}
			else if (recentRevisionCommandFactory.Create(worldObject.TextEntry).Execute()) {
				teacherRevisionIndicator.SetActive(false);
				correctedRevisionIndicator.SetActive(true);
			}
			else {
				teacherRevisionIndicator.SetActive(false);
				correctedRevisionIndicator.SetActive(false);
			}

			// The comment indicator does not depend on the revision branch above.
			teacherCommentIndicator.SetActive(recentCommentCommandFactory.Create(worldObject.TextEntry).Execute());
		}
	}
}
