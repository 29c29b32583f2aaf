using UI.Navigation;
using UnityEngine;

namespace MainMenu.Elements
{
	/// <summary>
	/// Common fields, properties and methods of the Main Menu section levels.
	///
	/// Defines the extended behaviour of a NavElements for Main Menu.
	/// </summary>
	public interface IMainMenuElement : IAsyncNavElement
	{
		MainMenuSections MenuSection { get; }
		/// <summary>
		/// DeepLinkTag and ProcessDeepLink let a menu element take part in deep linking.
		/// </summary>
		string DeepLinkTag { get; }

		void ProcessDeepLink(string link);
	}
}
