/*
 * Contract for operations that carry a settable world id.
 */
namespace Remote.WebServices.Operations.Base
{
	public interface IWorldOperation
	{
		int WorldId { get; set; }
	}
}
