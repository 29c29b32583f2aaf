/*
 * Sets this object's TextMeshPro text to the localized "Version" label followed by
 * Application.version, logging a null reference instead of throwing.
 */
using UnityEngine;
using I2.Loc;
using TMPro;

namespace UI.Behaviors
{
	public class DisplayAppVersion : MonoBehaviour {

		void Start () {
			try
			{
				GetComponent<TextMeshProUGUI>().text =
					LocalizationManager.GetTranslation("Version") + " : " + Application.version;
			}
			catch (System.NullReferenceException e)
			{
				Debug.LogException(e);
			}
		}
	}
}
