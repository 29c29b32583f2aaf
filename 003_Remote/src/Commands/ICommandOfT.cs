/*
 * Command whose Execute returns a result; T is covariant.
 */
namespace Commands
{
	public interface ICommand<out T>
	{
		T Execute();
	}
}
