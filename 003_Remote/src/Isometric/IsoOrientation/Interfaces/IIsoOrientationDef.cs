/*
 * Flags for whether an object has four directions and whether it is composite.
 */
namespace Isometric.IsoOrientation.Interfaces
{
	public interface IIsoOrientationDef
	{
		bool IsFourDirections { get; set; }
		bool IsCompositeObject { get; set; }
	}
}
