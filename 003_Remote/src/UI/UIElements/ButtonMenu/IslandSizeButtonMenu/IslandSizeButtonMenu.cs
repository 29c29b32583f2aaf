/*
 * Closes the generic ButtonMenu over SubWorldSize with no added members.
 */
using Worlds.Data;

namespace UI.UIElements.ButtonMenu.IslandSizeButtonMenu
{
    public class IslandSizeButtonMenu : ButtonMenu<SubWorldSize>
    {
    }
}
