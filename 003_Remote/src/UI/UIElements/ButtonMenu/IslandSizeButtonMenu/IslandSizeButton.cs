/*
 * Menu button whose Value is a SubWorldSize, adding nothing to BaseMenuBtn.
 */
using Worlds.Data;

namespace UI.UIElements.ButtonMenu.IslandSizeButtonMenu
{
    public class IslandSizeButton : BaseMenuBtn<SubWorldSize>
    {
    }
}
