using RSG;
using UnityEngine;

namespace Utils.UI
{
    /// <summary>
    /// Shows and hides a piece of popup content.
    /// </summary>
    public interface IDisplayPopupContent
    {
        void Initialize(GameObject content);
        IPromise Show();
        IPromise Hide(bool instant = false);
    }
}
