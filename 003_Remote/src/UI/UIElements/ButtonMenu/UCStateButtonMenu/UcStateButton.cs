/*
 * Menu button whose Value is a UserChallengeStates, adding nothing to BaseMenuBtn.
 */
using Constants;

namespace UI.UIElements.ButtonMenu.UCStateButtonMenu
{
    public class UcStateButton : BaseMenuBtn<UserChallengeStates>
    {
    }
}
