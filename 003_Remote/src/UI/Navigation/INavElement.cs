/*
 * The basic element a navigation flow can show and hide.
 */
namespace UI.Navigation
{
	public interface INavElement
	{
		void Show();
		void Hide();
	}
}
