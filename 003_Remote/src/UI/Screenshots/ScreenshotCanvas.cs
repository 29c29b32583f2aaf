/*
 * Draws the overlay placed over the scene for a screenshot: world, subworld and challenge names,
 * player name, a free note, the player's character and a flash panel. It mirrors the shared
 * ScreenshotModel: Construct sets each element's visibility from the model and subscribes to its
 * change events, and every handler toggles one element and then recomputes the enclosing panels.
 * OnEnable fills the texts and places the character, while OnDestroy removes the button window
 * opened in Construct and drops the subscriptions. Flash returns a promise that
 * TakeScreenshotManager chains its teardown onto.
 */
using Animation;
using Character.View;
using Database.Rules;
using DG.Tweening;
using RSG;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UI.Behaviors;
using Utils.Timer;
using UnityEngine.Rendering;
using Users.Interfaces;
using Zenject;

namespace UI.Screenshots
{
    public class ScreenshotCanvas : MonoBehaviour
    {
        /// <summary>
        /// Seconds given to each fade in Flash and to the wait on its returned promise.
        /// </summary>
        private const float FLASH_DURATION = 1f;

        [SerializeField]
        private TextMeshProUGUI challengeNameField;

        [SerializeField]
        private Image flashPanel;

        [SerializeField]
        private GameObject infoCharContainer;

        [SerializeField]
        private GameObject infoPanel;

        [SerializeField]
        private GameObject playerCharacterPanel;

        [SerializeField]
        private TextMeshProUGUI playerNameField;

        [SerializeField]
        private TextMeshProUGUI subworldNameField;

        [SerializeField]
        private TextMeshProUGUI userNoteField;

        [SerializeField]
        private TextMeshProUGUI worldNameField;

        private CharacterAnimator animator;
        private IChallengeProvider challengeProvider;
        private CharacterView characterView;
        private ScreenshotModel model;
        private ITimer timer;
        private BaseUIWindow buttonCanvas;
        private IUIManager uiManager;

        [Inject]
        public void Construct(CharacterView characterView, ITimer timer, IChallengeProvider challengeProvider,
            ScreenshotModel model, ButtonFactory buttonFactory, IUIManager uiManager)
        {
            this.characterView = characterView;
            this.challengeProvider = challengeProvider;
            this.timer = timer;
            this.model = model;
            this.uiManager = uiManager;
            // Cached so the handlers and OnEnable can reset the character to idle.
            animator = characterView.CharacterAnimator;

            // Six subscriptions, matched one for one in OnDestroy.
            model.ChallengeNameEvent += OnChallengeName;
            model.ShowCharacterEvent += OnShowCharacter;
            model.SubworldNameEvent += OnSubworldName;
            model.UserNoteTextEvent += OnUserNoteText;
            model.UserNameEvent += OnUserName;
            model.WorldNameEvent += OnWorldName;

            // Starting visibility comes from the model; later changes arrive only through the
            // events above.
            subworldNameField.gameObject.SetActive(model.ShowSubworldName);
            challengeNameField.gameObject.SetActive(model.ShowChallengeName);
            playerCharacterPanel.gameObject.SetActive(model.ShowCharacter);
            playerNameField.gameObject.SetActive(model.ShowUserName);
            worldNameField.gameObject.SetActive(model.ShowWorldName);

            // The note has no Show flag: its field is hidden while the note is null or empty and
            // reshown only when OnUserNoteText receives text.
            if (string.IsNullOrEmpty(model.UserNoteText))
            {
                userNoteField.gameObject.SetActive(false);
            }

            // The canvas draws through whichever camera is tagged main when it is constructed.
            GetComponent<Canvas>().worldCamera = Camera.main;
            // A button window is created per canvas and shown through the UI manager; OnDestroy
            // hides and destroys it, so both share this canvas's lifetime.
            buttonCanvas = buttonFactory.Create();
            uiManager.ShowWindow(buttonCanvas, true, false);
            // Settles the two containers once after all elements have their starting state.
            CheckIfPanelVisible();
        }

        private void OnWorldName(object sender, bool e)
        {
            worldNameField.gameObject.SetActive(e);
            CheckIfPanelVisible();
        }

        private void OnUserName(object sender, bool e)
        {
            playerNameField.gameObject.SetActive(e);
            CheckIfPanelVisible();
        }

        /// <summary>
        /// An empty or null note hides the field and leaves its old text in place; any other value
        /// shows the field with the new text.
        /// </summary>
        private void OnUserNoteText(object sender, string e)
        {
            if (string.IsNullOrEmpty(e))
            {
                userNoteField.gameObject.SetActive(false);
                CheckIfPanelVisible();
                return;
            }

            userNoteField.gameObject.SetActive(true);
            userNoteField.text = e;
            CheckIfPanelVisible();
        }

        private void OnSubworldName(object sender, bool e)
        {
            subworldNameField.gameObject.SetActive(e);
            CheckIfPanelVisible();
        }

        private void OnShowCharacter(object sender, bool e)
        {
            playerCharacterPanel.gameObject.SetActive(e);
            CheckIfPanelVisible();
            // Puts the character back to idle every time its panel is toggled.
            animator.Idle();
        }

        private void OnChallengeName(object sender, bool e)
        {
            challengeNameField.gameObject.SetActive(e);
            CheckIfPanelVisible();
        }

        /// <summary>
        /// Reads the model rather than the fields, so the subworld flag also obeys the rules check
        /// in its getter. Example: all flags off and note "Hi" gives info panel on; all text off
        /// but ShowCharacter on gives info panel off and container on.
        /// </summary>
        private void CheckIfPanelVisible()
        {
            var showPanel = model.ShowWorldName || model.ShowChallengeName || model.ShowSubworldName ||
                            model.ShowUserName || !string.IsNullOrEmpty(model.UserNoteText);

            infoPanel.SetActive(showPanel);

            infoCharContainer.SetActive(showPanel || model.ShowCharacter);
        }

        private void OnEnable()
        {
            // Caps auto-sized challenge text at 35.
            challengeNameField.fontSizeMax = 35;
            // The character is dressed from the challenge creator's metadata every time the canvas
            // is enabled.
            CreateCharacter(characterView, challengeProvider.UserChallengeCreator);
            animator.Idle();

            playerNameField.text = model.PlayerName;
            // Each name is prefixed by a TextMeshPro sprite tag; a null name concatenates as
            // empty, leaving only the icon and a space.
            worldNameField.text = "<sprite name=\"" + Constants.TexturePackerIcons.BLUE_WORLD + "\"> " + model.WorldName;
            subworldNameField.text = "<sprite name=\"" + Constants.TexturePackerIcons.BLUE_SUBWORLD + "\"> " + model.SubworldName;
            challengeNameField.text = "<sprite name=\"" + Constants.TexturePackerIcons.TEACHER_POINTS + "\"> " + model.ChallengeName;
        }

        /// <summary>
        /// Equips the view from the user's metadata, then on the first call turns it into a UI
        /// element under the character panel at a fixed size, scale and offset. An existing
        /// RectTransform means it was placed before, so the layout is left untouched.
        /// </summary>
        private void CreateCharacter(CharacterView charView, IUser user)
        {
            charView.EquipPlayChar(user.Metadata);

            if (charView.gameObject.GetComponent<RectTransform>() != null)
            {
                return;
            }

            var rectTransform = charView.gameObject.AddComponent<RectTransform>();
            rectTransform.SetParent(playerCharacterPanel.transform, false);
            charView.GetComponent<SortingGroup>().sortingOrder = 5;
            rectTransform.sizeDelta = new Vector2(1, 3);
            rectTransform.localScale = new Vector2(45, 45);
            rectTransform.anchoredPosition = new Vector2(8, -77);
        }

        /// <summary>
        /// The promise resolves from the timer after FLASH_DURATION, independent of the tweens.
        /// </summary>
        public IPromise Flash()
        {
            flashPanel.DOFade(15f, FLASH_DURATION);
            flashPanel.DOFade(0, FLASH_DURATION);
            return timer.WaitFor(FLASH_DURATION);
        }

        private void OnDestroy()
        {
            // The model is shared with other components and outlives this canvas, so every handler
            // is removed to keep it from calling into a destroyed object.
            uiManager.HideWindow(buttonCanvas);
            Destroy(buttonCanvas.gameObject);
            buttonCanvas = null;

            model.ChallengeNameEvent -= OnChallengeName;
            model.ShowCharacterEvent -= OnShowCharacter;
            model.SubworldNameEvent -= OnSubworldName;
            model.UserNoteTextEvent -= OnUserNoteText;
            model.UserNameEvent -= OnUserName;
            model.WorldNameEvent -= OnWorldName;
        }

        /// <summary>
        /// Used by TakeScreenshotManager to create the canvas with its injections.
        /// </summary>
        public class Factory : PlaceholderFactory<ScreenshotCanvas>
        {
        }

        /// <summary>
        /// Creates the button window shown next to the canvas in Construct.
        /// </summary>
        public class ButtonFactory : PlaceholderFactory<BaseUIWindow>
        {
        }
    }
}
