/*
 * Keeps the top panel's word count in step with the text entry manager. The required count is
 * taken from the challenge's MinWordCount once, at construction. The total is refreshed when the
 * world is created and whenever the text editor calls UpdateWordCount after a text change.
 */
using System;
using Database.Rules;
using TextManagement;
using WorldEditing.Managers;
using Zenject;

namespace WorldEditing.UIElements.TopPanel {

	public class WordCountController {
		public const int BASE_WORD_LIMIT = 15;

		private readonly float priceMultiplier;
		private readonly ITextEntryManager textEntryManager;
		private readonly WordCountView view;
		private int currentWordCount;

		[Inject]
		public WordCountController(
			WorldEditingManager worldEditingManager,
			WordCountView view,
			ITextEntryManager textEntryManager,
			IChallengeProvider challengeProvider
		) {
			this.textEntryManager = textEntryManager;
			this.view = view;

			worldEditingManager.WorldCreatedEvent += OnWorldCreated;
			view.RequiredWordCount = challengeProvider.CurrentChallenge.Rules.MinWordCount;
		}

		/// <summary>
		/// Every set pushes the value to the view, which redraws its label.
		/// </summary>
		private int CurrentWordCount {
			get => currentWordCount;
			set {
				currentWordCount = value;
				view.WordCount = currentWordCount;
			}
		}

		private void OnWorldCreated(object sender, EventArgs e) {
			UpdateWordCount();
		}

		public void UpdateWordCount() {
			CurrentWordCount = textEntryManager.WordCount;
		}

	}

}
