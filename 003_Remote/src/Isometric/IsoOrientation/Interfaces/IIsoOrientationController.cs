/*
 * Contract to read or set an iso orientation and rotate it, clockwise by default.
 */
namespace Isometric.IsoOrientation.Interfaces
{
	public interface IIsoOrientationController
	{
		IsoOrientationType CurrentOrientation { get; set; }

		void Rotate(bool clockwise = true);
	}
}
