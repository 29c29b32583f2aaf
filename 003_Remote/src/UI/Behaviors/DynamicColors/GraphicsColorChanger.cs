/*
 * Applies one colour to every Graphic assigned in the inspector; an empty array changes nothing.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UI.Behaviors.DynamicColors
{
    public class GraphicsColorChanger : MonoBehaviour
    {
        [SerializeField] private Graphic[] graphics;

        public void ChangeColor(Color color)
        {
            foreach (var graphic in graphics)
            {
                graphic.color = color;
            }
        }
    }
}
