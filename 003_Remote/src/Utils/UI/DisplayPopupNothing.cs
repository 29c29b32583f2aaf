using RSG;
using UnityEngine;

namespace Utils.UI
{
    /// <summary>
    /// Leaves the content as it is: its owner shows and hides it.
    /// </summary>
    public class DisplayPopupNothing : IDisplayPopupContent
    {
        public void Initialize(GameObject content)
        {
        }

        public IPromise Show()
        {
            return PromiseUtil.Resolve();
        }

        public IPromise Hide(bool instant = false)
        {
            return PromiseUtil.Resolve();
        }
    }
}
