using UnityEngine;

namespace Utils
{
    /// <summary>
    /// Helper class that destroy the gameObject on Disable Event.
    /// Specific for Flying Object Editor.
    /// </summary>
    public class DestroyOnDisable : MonoBehaviour
    {
        private void OnDisable()
        {
            // This fires whenever the object stops being active, including when a parent is
            // deactivated, so the whole GameObject goes away.
            Destroy(gameObject);
        }
    }
}
