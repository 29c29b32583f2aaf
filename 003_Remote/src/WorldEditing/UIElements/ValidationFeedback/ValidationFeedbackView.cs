/*
 * Window listing one feedback block per validation result, with a submit-anyway button that raises
 * SubmitAnywayClicked.
 */
using System;
using System.Collections.Generic;
using Database.Rules.Prerequisites;
using UI.Behaviors;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace WorldEditing.UIElements.ValidationFeedback
{
	public class ValidationFeedbackView : SingleUseUIWindow
	{
		/** Fields **/

		[SerializeField]
		private Transform content;

		[SerializeField]
		private Button submitAnywayButton;

		/** Delegates and Events **/

		public event EventHandler SubmitAnywayClicked;

		/** Methods **/

		#region Unity

		private void OnDestroy()
		{
			// Pairs with the listener added in Construct.
			submitAnywayButton.onClick.RemoveListener(OnClick);
		}

		#endregion

		private void OnClick()
		{
			SubmitAnywayClicked?.Invoke(this, EventArgs.Empty);
		}

		#region DI

		[Inject]
		public void Construct(IList<ValidationResult> results, ValidationFeedbackBlock.Factory blockFactory)
		{
			// Results appear in list order; an empty list leaves the content area empty.
			foreach (var result in results)
			{
				var block = blockFactory.Create(result);
				// Passing false keeps the block's local layout values instead of its world
				// position.
				block.transform.SetParent(content.transform, false);
			}

			submitAnywayButton.onClick.AddListener(OnClick);
		}

		#endregion
	}
}
