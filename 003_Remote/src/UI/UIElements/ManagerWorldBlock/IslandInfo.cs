/*
 * Shows an island-size badge with an icon and a localized label chosen from the assigned
 * SubWorldSize, and hides its whole GameObject when the size is NotSpecified. All display changes
 * go through the Island setter. Start hides the badge if no size was ever assigned.
 */
using I2.Loc;
using TMPro;
using UnityEngine;
using Worlds.Data;
using UnityEngine.UI;

namespace UI.UIElements.ManagerWorldBlock
{
	public class IslandInfo : MonoBehaviour
	{
		#region Unity Inspector Fields
		[SerializeField]
		private Sprite bigIslandSprite;	
		[SerializeField]
		private Image iconImage;
		[SerializeField]
		private TextMeshProUGUI labelField;
		[SerializeField]
		private Sprite smallIslandsSprite;
		#endregion Unity Inspector Fields

		#region Public Methods
		/// <summary>
		/// Pass <see cref="SubWorldSize.NotSpecified"/> to this
		/// to disable this entire view
		/// </summary>
		public SubWorldSize Island
		{
			set
			{
				// Assigning the current value returns early, so assigning NotSpecified before any
				// real size does nothing here; Start does the hiding in that case.
				if (island == value)
				{
					return;
				}

				island = value;

				if (island == SubWorldSize.NotSpecified)
				{
					gameObject.SetActive(false);
					return;
				}

				gameObject.SetActive(true);
				// Every size other than Big that reaches this line uses the small-islands sprite
				// and translation key.
				iconImage.sprite = island == SubWorldSize.Big ? bigIslandSprite : smallIslandsSprite;
				labelField.text = LocalizationManager.GetTranslation(island == SubWorldSize.Big ? "big_island" : "small_islands");
			}
		}
		#endregion Public Methods

		#region Private Methods
		private void Start()
		{
			if (island == SubWorldSize.NotSpecified)
			{
				gameObject.SetActive(false);
			}
		}
		#endregion Private Methods

		#region Private Properties
		private SubWorldSize island = SubWorldSize.NotSpecified;
		#endregion Private Properties
	}
}
