/*
 * Subclasses the Unity UI Button without adding members, giving it a distinct component type.
 */
namespace UI.Behaviors
{
	public class MainMenuGoBackBtn : UnityEngine.UI.Button
	{
	}
}
