/*
 * Empty class with no members or behavior.
 */
namespace PlayerCreation
{
    public class PlayerCreationGuidedTutorialManager
    {
    }
}
