/*
 * Kinds of character gear, with explicit values zero to five.
 */
namespace Character.Constants
{
	public enum GearTypes
	{
		Hair = 0,
		Weapon = 1,
		HandGear = 2,
		BackGear = 3,
		Body = 4,
		Hat = 5
	}
}
