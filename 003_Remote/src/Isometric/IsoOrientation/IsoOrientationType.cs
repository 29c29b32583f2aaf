namespace Isometric.IsoOrientation
{
    /// <summary>
    /// The types of legal Isometric orientations.
    /// </summary>
	 public enum IsoOrientationType
	{
		/// <summary>
		/// These ordinals differ from the Animator values that OrientationAnimationController
		/// sends.
		/// </summary>
		SouthEast, // 0
		SouthWest , // 1
		NorthWest , // 2
		NorthEast // 3
	}
}
