/*
 * Empty marker interface that declares no members of its own.
 */
namespace Character.ChangeableParts.TwoSided.Data
{
	public interface ITwoSidedStruct
	{
	}
}
