/*
 * Closes the generic ButtonMenu over UserChallengeStates with no added members.
 */
using Constants;

namespace UI.UIElements.ButtonMenu.UCStateButtonMenu
{
    public class UcStateButtonMenu : ButtonMenu<UserChallengeStates>
    {
    }
}
