/*
 * References to a part button prefab's icon, loading spinner and background, which factories read.
 */
using UnityEngine;
using UnityEngine.UI;

namespace PlayerCreation.UI.ChangePartButtons
{
    public class ChangePartButtonsExposed : MonoBehaviour
    {
        public Image IconImage;
        public Image SpinningLoadIcon;
        public GameObject BackgroundImage;
    }
}
