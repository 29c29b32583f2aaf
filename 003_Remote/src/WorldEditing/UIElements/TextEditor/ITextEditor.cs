/*
 * A text editor that can show its edit trigger on request.
 */
namespace WorldEditing.UIElements.TextEditor
{
	public interface ITextEditor
	{
		void ShowEditTrigger();
	}
}
