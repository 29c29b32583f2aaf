using UnityEngine;

namespace Utils
{
    /// <summary>
    /// Helper class for working with changeable parts and prefab variants.
    /// </summary>
    public class ChangeablePartsEditorHelper : MonoBehaviour
    {
        private void Awake()
        {
            // Only this component is removed, not its GameObject. It happens on Awake in play
            // mode, so the helper stays on objects in edit mode.
            Destroy(this);
        }
    }
}
