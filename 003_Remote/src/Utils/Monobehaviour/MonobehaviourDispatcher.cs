using System;
using UnityEngine;

namespace Utils.Monobehaviour
{
    /// <summary>
    /// Tells others when the object it sits on is disabled.
    /// </summary>
    public class MonobehaviourDispatcher : MonoBehaviour
    {
        public event EventHandler OnWindowDisable;

        private void OnDisable()
        {
            OnWindowDisable?.Invoke(this, EventArgs.Empty);
        }
    }
}
