/*
 * Empty subclass that inherits every interaction callback of BaseWorldEditInteraction unchanged.
 */
namespace WorldEditing.Interactions
{
	public class EditNpcReceiverInteraction: BaseWorldEditInteraction
	{
	}
}
