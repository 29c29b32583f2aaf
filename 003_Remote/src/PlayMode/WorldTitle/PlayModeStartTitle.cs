/*
 * Title card shown when play mode starts. The factory passes in the owner name, world title and
 * character metadata, and Zenject adds the character view and timer. Construct fills the labels
 * and dresses an idle character, and Show resolves after SHOW_DURATION seconds.
 */
using Character.View;
using Database.Metadata;
using RSG;
using TMPro;
using UnityEngine;
using Utils.Timer;
using Zenject;

namespace PlayMode.WorldTitle
{
    public class PlayModeStartTitle : MonoBehaviour
    {
        private const float SHOW_DURATION = 3f;

        [SerializeField] private TextMeshProUGUI nameField;
        [SerializeField] private TextMeshProUGUI worldNameField;
        [SerializeField] private Transform characterContainer;

        private ITimer timer;

        [Inject]
        private void Construct(string ownerName, string worldTitle, PlayableCharacterMetadata metadata, CharacterView charView, ITimer timer)
        {
            nameField.text = ownerName;
            worldNameField.text = worldTitle;
            charView.EquipPlayChar(metadata);
            charView.CharacterAnimator.Idle();
            // Passing false keeps the view's local position, rotation and scale, so it sits inside
            // the container by its local offsets rather than at its old world position.
            charView.transform.SetParent(characterContainer, false);
            this.timer = timer;
        }

        public IPromise Show()
        {
            return timer.WaitFor(SHOW_DURATION);
        }

        public class Factory : PlaceholderFactory<string, string, PlayableCharacterMetadata, PlayModeStartTitle>
        {
        }
    }
}
