/*
 * Introduction counterpart of the conclusion rule view: shows the intro word-count rule, or hides
 * itself when no introduction is required.
 */
using I2.Loc;
using Zenject;
using System.Text;

namespace WorldEditing.UIElements.TopPanel
{
	public class IntroRuleView : BaseRuleView
	{
		/** Fields **/

		public bool LongVersion;

		private readonly StringBuilder stringBuilder = new StringBuilder();

		/** Methods **/

		#region RuleView overrides

		protected override void RefreshView()
		{
			var rules = ChallengeProvider.CurrentChallenge.Rules;

			if (!rules.MandatoryIntro)
			{
				gameObject.SetActive(false);
				return;
			}

			gameObject.SetActive(true);
			// The 'Introduction : ' label appears only in the long version and never in the plain
			// mandatory message.
			string prefix = LongVersion ? "Introduction : " : "";

			// Zero disables a bound, so min 0 and max 200 reach the last branch.
			bool hasMinCountRule = rules.MinIntroWordCount > 0;
			bool hasMaxCountRule = rules.MaxIntroWordCount > 0;

			if (hasMinCountRule && !hasMaxCountRule)
			{
				// Clears the shared builder left over from a previous refresh.
				stringBuilder.Length = 0;
				stringBuilder.Append(prefix).Append(rules.MinIntroWordCount).Append(" ").Append(LocalizationManager.GetTranslation("Words")).Append(" ")
					.Append(LocalizationManager.GetTranslation("minimum"));

				TextField.text = stringBuilder.ToString();
			}
			else if (hasMinCountRule && hasMaxCountRule)
			{
				stringBuilder.Length = 0;
				// The translated template receives min then max, for example 100 and 200.
				stringBuilder.Append(prefix).Append(string.Format(LocalizationManager.GetTranslation("From_X_to_X_words"),
					rules.MinIntroWordCount, rules.MaxIntroWordCount));

				TextField.text = stringBuilder.ToString();
			}
			else if (!hasMinCountRule && !hasMaxCountRule)
			{
				TextField.text = LocalizationManager.GetTranslation("Mandatory_introduction");
			}
			else if (!hasMinCountRule && hasMaxCountRule)
			{
				stringBuilder.Length = 0;
				// A lone maximum of 200 reads '200 ' plus the translated words and maximum labels.
				stringBuilder.Append(prefix).Append(rules.MaxIntroWordCount).Append(" ").Append(LocalizationManager.GetTranslation("Words")).Append(" ")
					.Append(LocalizationManager.GetTranslation("maximum"));

				TextField.text = stringBuilder.ToString();
			}
		}

		#endregion
	}
}
