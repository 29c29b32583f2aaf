/*
 * Shows the current challenge's word-count rule as localized text, or hides itself when the rule
 * is off or both limits are zero or below. A positive minimum, a positive maximum, or both choose
 * between three label formats.
 */
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;
using System.Text;
using Database.Rules;

namespace WorldEditing.UIElements.TopPanel {
	public class WordRuleView : BaseRuleView {

		protected override void RefreshView() {
			ChallengeRules rules = ChallengeProvider.CurrentChallenge.Rules;

			if(!rules.UseWordCount) { gameObject.SetActive(false); return; }

			StringBuilder stringBuilder = new StringBuilder();
			gameObject.SetActive(true);

			// Example: min 50 and max 0 show 50, then the "Words" translation, then "minimum". Min
			// 50 and max 200 fill both numbers into the "From_X_to_X_words" format. Min 0 and max
			// 200 show 200 with "maximum".
			bool minCountGreaterThanZero = rules.MinWordCount > 0;
			bool maxCountGreaterThanZero = rules.MaxWordCount > 0;

			if (minCountGreaterThanZero && !maxCountGreaterThanZero) {
				stringBuilder.Length = 0;
				stringBuilder.Append(rules.MinWordCount).Append(" ").Append(LocalizationManager.GetTranslation("Words")).Append(" ").Append(LocalizationManager.GetTranslation("minimum"));
				TextField.text = stringBuilder.ToString();
			} else if(minCountGreaterThanZero && maxCountGreaterThanZero) {
				TextField.text = string.Format(LocalizationManager.GetTranslation("From_X_to_X_words"), rules.MinWordCount, rules.MaxWordCount);
			} else if (!minCountGreaterThanZero && maxCountGreaterThanZero) {
				stringBuilder.Length = 0;
				stringBuilder.Append(rules.MaxWordCount).Append(" ").Append(LocalizationManager.GetTranslation("Words")).Append(" ").Append(LocalizationManager.GetTranslation("maximum"));
				TextField.text = stringBuilder.ToString();
			} else if (!minCountGreaterThanZero && !maxCountGreaterThanZero) {
				gameObject.SetActive(false);
			}
		}
	}
}
