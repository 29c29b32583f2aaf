/*
 * Contract for objects that signal they can take an NPC by recoloring themselves.
 */
namespace WorldEditing.Behavior
{
	public interface IReceiveNpcObject
	{
		void HighlightWhenCanReceive();
	}
}
