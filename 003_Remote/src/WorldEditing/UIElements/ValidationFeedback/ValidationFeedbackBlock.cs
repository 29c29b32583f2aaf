/*
 * One line of validation feedback, created by its factory for a single result whose text is looked
 * up by key.
 */
using System.Text;
using Database.Rules.Prerequisites;
using I2.Loc;
using TMPro;
using UnityEngine;
using Zenject;

namespace WorldEditing.UIElements.ValidationFeedback
{
	public class ValidationFeedbackBlock : MonoBehaviour
	{
		/** Nested types **/

		#region Nested type: Factory

		public class Factory : PlaceholderFactory<ValidationResult, ValidationFeedbackBlock>
		{
		}

		#endregion

		/** Fields **/

		[SerializeField]
		private TextMeshProUGUI text;

		/** Methods **/

		#region DI

		[Inject]
		public void Construct(ValidationResult result)
		{
			StringBuilder warningBuilder = new StringBuilder();
			// The key is 'ChallengeValidation_' plus the result's string form, so a result
			// printing as X uses ChallengeValidation_X.
			warningBuilder.Append("ChallengeValidation_").Append(result);
			text.text = LocalizationManager.GetTranslation(warningBuilder.ToString());
		}

		#endregion
	}
}
