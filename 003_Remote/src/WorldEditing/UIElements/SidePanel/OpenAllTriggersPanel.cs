/*
 * A side-panel button. In intro-mode challenges a click opens the text editor on the active
 * sub-world's intro passage. Otherwise it asks the active sub-world to open its all-triggers
 * panel. It also shows an indicator while any text entry needs revision. The indicator refreshes
 * on Start and whenever texts are loaded or updated.
 */
using System;
using System.Linq;
using TextManagement;
using Remote.WebServices.Responses.MixedEntities;
using UnityEngine;
using UnityEngine.EventSystems;
using WorldEditing.Commands;
using Worlds.Interfaces;
using Zenject;

namespace WorldEditing.UIElements.SidePanel
{
	public class OpenAllTriggersPanel : MonoBehaviour, IPointerClickHandler
	{
		public GameObject NeedRevisionIndicator;

		private ChallengeCombo challengeCombo;
		private OpenTextEditorCommand textEditorCommand;
		private ITextEntryManager textEntryManager;
		private IWorld world;


		[Inject]
		public void Construct(IWorld world, ITextEntryManager textEntryManager, ChallengeCombo challengeCombo,
			OpenTextEditorCommand textEditorCommand)
		{
			this.world = world;
			this.textEntryManager = textEntryManager;
			this.challengeCombo = challengeCombo;
			this.textEditorCommand = textEditorCommand;
		}

		public void Start()
		{
			// Subscriptions are made in Start, after injection, and removed in OnDestroy.
			textEntryManager.OnTextLoadedEvent += OnTextChanged;
			textEntryManager.OnTextUpdatedEvent += OnTextChanged;
			UpdateRevisionIndicator();
		}

		public void OnDestroy()
		{
			textEntryManager.OnTextLoadedEvent -= OnTextChanged;
			textEntryManager.OnTextUpdatedEvent -= OnTextChanged;
		}

		public void OnPointerClick(PointerEventData eventData)
		{
			// Intro mode skips the panel and goes straight to the intro passage's text.
			if (challengeCombo.Challenge.Rules.IntroMode) {
				textEditorCommand.Param = world.ActiveSubWorld.IntroPassage;
				textEditorCommand.Execute();
				return;
			}

			world.ActiveSubWorld.OpenAllTriggersPanel();
		}

		private void OnTextChanged(object sender, EventArgs e)
		{
			UpdateRevisionIndicator();
		}

		private void UpdateRevisionIndicator()
		{
			// The predicate accepts every entry. Both a null result and an empty collection hide
			// the indicator, since Any is false on empty.
			var texts = textEntryManager.GetEntries(x => true);
			if (texts == null)
				NeedRevisionIndicator.SetActive(false);
			else
				NeedRevisionIndicator.SetActive(texts.Any(t => t.NeedsRevision));
		}
	}
}
