/*
 * Popup content that shows and hides asynchronously, returning promises.
 */
using RSG;

namespace LoginScreen.LoginFlow
{
	public interface IPopupContentController
	{
		IPromise Show();
		IPromise Hide();
	}
}
