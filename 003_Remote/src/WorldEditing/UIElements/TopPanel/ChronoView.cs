/*
 * Shows a seconds count as minutes and seconds, with negatives clamped to zero: 125.7 shows 02:05,
 * and minutes are not wrapped, so 3600 shows 60:00.
 */
using TMPro;
using UnityEngine;

namespace WorldEditing.UIElements.TopPanel {
	public class ChronoView : MonoBehaviour {

		public TextMeshProUGUI TimeText;

		public void Display(float timeRemaining) {
			var seconds = (int) Mathf.Max(0f, timeRemaining);
			TimeText.text = $"{seconds / 60:00}:{seconds % 60:00}";
		}
	}
}
