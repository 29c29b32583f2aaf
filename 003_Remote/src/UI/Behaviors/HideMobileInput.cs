/*
 * Requires a TMP_InputField and takes a ChromeOSDetector through Zenject injection; the parameter
 * defaults to null, so injection can proceed without a binding.
 */
using App.Android;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace UI.Behaviors
{
    [RequireComponent(typeof(TMP_InputField))]
    public class HideMobileInput : MonoBehaviour
    {
        private ChromeOSDetector chromeOSDetector;

        [Inject]
        public void Construct(ChromeOSDetector chromeOSDetector = null)
        {
        }
    }
}
