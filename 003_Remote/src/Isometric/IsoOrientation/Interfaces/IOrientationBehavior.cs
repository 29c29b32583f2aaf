namespace Isometric.IsoOrientation.Interfaces
{
	/// <summary >
	/// Contains the methods for flipping the orientation.
	/// </summary>
	public interface IOrientationBehavior
	{
		/// <summary>
		/// Each flip repositions by default; pass false to skip repositioning.
		/// </summary>
		void FlipNorthEast(bool reposition = true);
		void FlipNorthWest(bool reposition = true);
		void FlipSouthEast(bool reposition = true);
		void FlipSouthWest(bool reposition = true);
	}
}
