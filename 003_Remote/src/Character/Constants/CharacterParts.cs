namespace Character.Constants
{
	/// <summary>
	/// Numeric order is the attaching depth order, so keep the values when adding parts.
	/// </summary>
	public enum CharacterParts
	{
		Backgear = 0, // These are the dependancies for attaching gameobjects (depth order)
		Rightleg = 1, 
		Leftleg = 2, 
		Leftarm = 3, 
		Rightarm = 4, 
		Body = 5, 
		Head = 6
	}
}
