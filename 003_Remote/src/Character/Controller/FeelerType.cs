namespace Character.Controller
{
	/// <summary>
	/// Used to depict the sides of a character.
	/// </summary>
	public enum FeelerType
	{
		/// <summary>
		/// Default numbering gives Left 0 and Right 1.
		/// </summary>
		Left,
		Right
	}
}
