/*
 * Hosts the shared character view inside this UI panel and resets its animation state each time
 * the panel is enabled.
 */
using UnityEngine;

namespace PlayerCreation.UI
{
    public class CharacterPanel : MonoBehaviour
    {
        private CharacterCreationManager charCreationManager;

        [Zenject.Inject]
        public void Construct(CharacterCreationManager charCreationManager)
        {
            this.charCreationManager = charCreationManager;
            // Adding a RectTransform replaces the view's Transform. Because the view is then
            // reparented with worldPositionStays false, the fixed local position and scale below
            // apply in the panel's space.
            RectTransform rect = charCreationManager.CharView.gameObject.AddComponent<RectTransform>();
            charCreationManager.CharView.transform.SetParent(transform, false);
            rect.localPosition = new Vector3(-33, -176, -2);
            rect.localScale = new Vector3(110, 110, 1);
        }

        public void OnEnable()
        {
            charCreationManager.CharView.gameObject.GetComponent<Animator>().SetInteger("AnimationState", 0);
        }
    }
}
