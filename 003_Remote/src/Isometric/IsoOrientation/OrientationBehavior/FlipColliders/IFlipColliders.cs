namespace Isometric.IsoOrientation.OrientationBehavior.FlipColliders
{
	// Most likely to only be used on tiles so we have an odd alternating perimeter.
	public interface IFlipColliders
	{
		/// <summary>
		/// Callers pass the flipped state explicitly as a bool.
		/// </summary>
		void Flip(bool isFlipped);
	}
}
