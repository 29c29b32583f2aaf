/*
 * Passes its serialized campfire Image to the parent LoginScreenCanvas during Awake.
 */
using UnityEngine;
using UnityEngine.UI;

namespace LoginScreen {
	public class LoginScreenComponentsBinder : MonoBehaviour {
		[SerializeField]
		private Image Campfire;

		private void Awake()
		{
			GetComponentInParent<LoginScreenCanvas>().Campfire = Campfire;
		}
	}
}
