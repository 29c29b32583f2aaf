/*
 * Shows the time limit when the challenge is timed and hides otherwise; a limit of 30 reads '30 '
 * plus the translated minutes label.
 */
using I2.Loc;
using Zenject;

namespace WorldEditing.UIElements.TopPanel
{
	public class TimeRuleView : BaseRuleView
	{
		#region RuleView overrides

		protected override void RefreshView()
		{
			var rules = ChallengeProvider.CurrentChallenge.Rules;

			if (!rules.Timed)
			{
				gameObject.SetActive(false);
				return;
			}

			gameObject.SetActive(true);
			TextField.text = $"{rules.TimeLimit} {LocalizationManager.GetTranslation("minutes")}";
		}

		#endregion
	}
}
