using UnityEngine;

namespace Utils.ExposedProperties
{
    /// <summary>
    /// A behaviour whose [ExposeProperty] properties are shown in the editor.
    /// </summary>
    public class ExposableMonobehavior : MonoBehaviour
    {
    }
}
