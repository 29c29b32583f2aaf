/*
 * Major update banner whose button opens the localized download page and then quits the
 * application.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Serialization;
using Zenject;

namespace LoginScreen.UpdateIndicator
{
	public class MajorUpdateIndicator : MonoBehaviour
	{
		[SerializeField] private Button downloadBtn;
		
		private void Start()
		{
			gameObject.SetActive(true);
			downloadBtn.onClick.AddListener(() =>
			{
				Application.OpenURL(I2.Loc.LocalizationManager.GetTranslation("download_page_url"));
				Application.Quit();
			});
		}

		public class Factory : PlaceholderFactory<MajorUpdateIndicator>
		{

		}
	}
}
