/*
 * MonoBehaviour-backed view that shows a ChallengeEntity, with Show and Hide.
 */
using Remote.WebServices.Responses.DataModels;
using TMPro;
using UnityEngine.UI;
using Utils.Monobehaviour;

namespace MainMenu.Views
{
	public interface IChallengeInfoView : IMonobehaviour
	{
		ChallengeEntity Challenge { get; set; }

		void Show();

		void Hide();
	}
}
