/*
 * Shows the conclusion word-count rule, and hides itself when no conclusion is required.
 */
using I2.Loc;
using Zenject;
using System.Text;

namespace WorldEditing.UIElements.TopPanel
{
	public class ConclusionRuleView : BaseRuleView
	{
		/** Fields **/

		public bool LongVersion;

		private readonly StringBuilder stringBuilder = new StringBuilder();

		/** Methods **/

		#region RuleView overrides

		protected override void RefreshView()
		{
			var rules = ChallengeProvider.CurrentChallenge.Rules;

			if (!rules.MandatoryConclusion)
			{
				gameObject.SetActive(false);
				return;
			}

			gameObject.SetActive(true);
			// LongVersion adds a 'Conclusion : ' label; the no-limit message below omits it.
			string prefix = LongVersion ? "Conclusion : " : "";

			// A count of zero or less means that bound is absent, which gives four cases.
			bool hasMinCountRule = rules.MinConclusionWordCount > 0;
			bool hasMaxCountRule = rules.MaxConclusionWordCount > 0;

			if (hasMinCountRule && !hasMaxCountRule)
			{
				// The builder is reused across refreshes, so it is cleared first.
				stringBuilder.Length = 0;
				// With LongVersion and a minimum of 50, the text is 'Conclusion : 50 ' followed by
				// the translated words and minimum labels.
				stringBuilder.Append(prefix).Append(rules.MinConclusionWordCount).Append(" ").Append(LocalizationManager.GetTranslation("Words")).Append(" ")
					.Append(LocalizationManager.GetTranslation("minimum"));

				TextField.text = stringBuilder.ToString();
			}
			else if (hasMinCountRule && hasMaxCountRule)
			{
				stringBuilder.Length = 0;
				// Both bounds go into the translated From_X_to_X_words template as its two
				// arguments, minimum first.
				stringBuilder.Append(prefix).Append(string.Format(LocalizationManager.GetTranslation("From_X_to_X_words"),
					rules.MinConclusionWordCount, rules.MaxConclusionWordCount));

				TextField.text = stringBuilder.ToString();
			}
			else if (!hasMinCountRule && !hasMaxCountRule)
			{
				TextField.text = LocalizationManager.GetTranslation("Mandatory_conclusion");
			}
			else if (!hasMinCountRule && hasMaxCountRule)
			{
				stringBuilder.Length = 0;
				stringBuilder.Append(prefix).Append(rules.MaxConclusionWordCount).Append(" ").Append(LocalizationManager.GetTranslation("Words")).Append(" ")
					.Append(LocalizationManager.GetTranslation("maximum"));

				TextField.text = stringBuilder.ToString();
			}
		}

		#endregion
	}
}
