/*
 * Base for rule labels in the top panel: on injection it records the current challenge, renders
 * once and subscribes to challenge changes, re-rendering only when the current challenge reference
 * actually differs.
 */
using System;
using Database.Rules;
using Database.Rules.Prerequisites;
using Remote.WebServices.Responses.DataModels;
using TMPro;
using UnityEngine;
using Zenject;

namespace WorldEditing.UIElements.TopPanel
{
	public abstract class BaseRuleView : MonoBehaviour
	{
		/** Fields **/

		public TextMeshProUGUI TextField;
		protected IChallengeProvider ChallengeProvider;
		private ChallengeEntity previousChallenge;

		/** Methods **/

		#region DI

		[Inject]
		private void Construct(IChallengeProvider challengeProvider)
		{
			ChallengeProvider = challengeProvider;
			previousChallenge = challengeProvider.CurrentChallenge;
			RefreshView();

			ChallengeProvider.ChallengeChangedEvent += OnChallengeChanged;
		}

		#endregion

		private void OnChallengeChanged(object sender, EventArgs e)
		{
			// Compares by reference, so an event that leaves the same challenge object in place
			// does not re-render.
			if (previousChallenge == ChallengeProvider.CurrentChallenge) return;

			previousChallenge = ChallengeProvider.CurrentChallenge;
			RefreshView();
		}

		#region View refreshing

		protected abstract void RefreshView();

		#endregion
	}
}
