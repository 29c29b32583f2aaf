/*
 * Shows this object only when the demo manager reports demo mode, checked once at injection.
 */
using Demo;
using Zenject;

namespace WorldEditing.UIElements.TopPanel
{
    public class DemoRuleView : UnityEngine.MonoBehaviour
    {
        /** DI **/

        [Inject]
        private void Construct(DemoManager demoManager)
        {
            gameObject.SetActive(demoManager.DemoMode);
        }
    }
}
