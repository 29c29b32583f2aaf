/*
 * A blocker whose alpha can be set and which can be hidden.
 */
namespace UI.BlockUI
{
    public interface IUIBlocker
    {
        float Alpha { set; }

        void Hide();
    }
}
