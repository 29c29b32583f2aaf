/*
 * Draws the top panel's "N words" label and, below the required minimum, adds the required count
 * after a localized separator. The label is hidden in demo mode. FlashText temporarily enables a
 * colour-flash component on the label through the injected timer.
 */
using System.Text;
using Demo;
using I2.Loc;
using UI.Behaviors;
using UnityEngine;
using UnityEngine.UI;
using Utils;
using Utils.Timer;
using Zenject;
using TMPro;

namespace WorldEditing.UIElements.TopPanel {
	public class WordCountView : MonoBehaviour {
	
		public TextMeshProUGUI WordText;

		private int requiredWordCount;

		private TextFlashColor textFlashColor;
		private ITimer timer;
		private int wordCount;

		[Inject]
		public void Construct(

			ITimer timer,
			DemoManager demoManager
		) {
			this.timer = timer;
			gameObject.SetActive(!demoManager.DemoMode);
		}

		public int WordCount {
			get => wordCount;
			set {
				// Negative values are clamped to 0; each set redraws the label.
				wordCount = Mathf.Clamp(value, 0, int.MaxValue);
				UpdateText();
			}
		}

		public int RequiredWordCount {
			get => requiredWordCount;
			set {
				requiredWordCount = Mathf.Clamp(value, 0, int.MaxValue);
				UpdateText();
			}
		}

		public void FlashText(float duration) {
			FlashText(duration, Color.red);
		}

		/// <summary>
		/// The flash component is added once and reused. Each call re-enables it and schedules its
		/// own disable after duration.
		/// </summary>
		public void FlashText(float duration, Color color) {
			if (textFlashColor == null) {
				textFlashColor = WordText.gameObject.AddComponent<TextFlashColor>();
			}

			textFlashColor.Color = color;
			textFlashColor.enabled = true;

			// Wait a certain amount of time to turn off the TextFlashColor component
			timer.WaitFor(duration).Then(() => textFlashColor.enabled = false);
		}

		/// <summary>
		/// Example: with wordCount 8 and a requirement of 15, the label is 8, the "Words"
		/// translation, the separator translation and 15, joined by spaces. At 15 or above, only
		/// the count and the "Words" translation are shown.
		/// </summary>
		private void UpdateText() {

			var wordCountBuilder = new StringBuilder();

			string wordsText = LocalizationManager.GetTranslation("Words").RemoveCarriageReturn();
			wordCountBuilder.Append(wordCount).Append(" ").Append(wordsText);

			// if under the required count, show the required word count
			if (wordCount < requiredWordCount) {
				string XOutOfXText = LocalizationManager.GetTranslation("X_sur_X_separator").RemoveCarriageReturn();
				wordCountBuilder.Append(" ").Append(XOutOfXText).Append(" ").Append(requiredWordCount);
			}

			WordText.text = wordCountBuilder.ToString();
		}

	}

}
