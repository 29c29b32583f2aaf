/*
 * Compact title panel that shows the world owner's name and the world title. Awake hides the
 * object, records the panel's designed height and collapses the panel to zero height. Show makes
 * it visible and bounces the panel open, then fades in an explanation. The first change in the
 * player's moving state, or a subworld switch, unsubscribes both handlers and shrinks the panel to
 * a fixed small size. The explanation container is then destroyed. The two strings come from the
 * Factory's Create arguments, and the world comes from the container.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Worlds.Interfaces;
using Zenject;

namespace PlayMode.WorldTitle
{
    public class PlayModeSmallTitle : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI nameField;
        [SerializeField] private TextMeshProUGUI worldNameField;
        [SerializeField] private RectTransform backPanelTransform;
        [SerializeField] private CanvasGroup textCanvasGroup;
        [SerializeField] private CanvasGroup explanationCanvasGroup;
        [SerializeField] private GameObject explanationContainer;
        [SerializeField] private Image backPanelImage;

        private float openedSize;
        private Sequence openSequence;
        private WorldObject.Player.IPlayerCharacter playerCharacter;
        private IWorld world;


        [Inject]
        private void Construct(string ownerName, string worldTitle, IWorld world)
        {
            nameField.text = ownerName;
            worldNameField.text = worldTitle;
            // The character is read once from the subworld active at injection; a subworld switch
            // closes the panel anyway.
            playerCharacter = world.ActiveSubWorld.PlayerCharacter;
            this.world = world;
        }


        private void Awake()
        {
            gameObject.SetActive(false);
            // The prefab's laid-out height is kept before collapsing to 0, so AnimateOpen can
            // tween back to it.
            openedSize = backPanelTransform.sizeDelta.y;
            backPanelTransform.sizeDelta = new Vector2(backPanelTransform.sizeDelta.x, 0);
            explanationCanvasGroup.alpha = 0;
        }

        private void AnimateOpen()
        {
            // These handlers stay attached until ClosePanel removes them.
            playerCharacter.IsMovingChangedEvent += OnIsMovingChanged;
            world.SwitchSubworldEvent += OnSubworldSwitch;

            gameObject.SetActive(true);
            openSequence = DOTween.Sequence();
            openSequence.SetDelay(0.2f);
            // Timeline: 0.2 s delay, 0.6 s bounce to openedSize, then a 0.3 s explanation fade,
            // which totals 1.1 s.
            openSequence.Append(backPanelTransform
                .DOSizeDelta(new Vector2(backPanelTransform.sizeDelta.x, openedSize), 0.6f)
                .SetEase(Ease.OutBounce));
            openSequence.Append(explanationCanvasGroup.DOFade(1, 0.3f));
            openSequence.Play();
        }

        private void OnSubworldSwitch(object sender, System.EventArgs e)
        {
            ClosePanel();
        }

        /// <summary>
        /// Either starting or stopping movement closes the panel.
        /// </summary>
        private void OnIsMovingChanged(object sender, bool e)
        {
            ClosePanel();
        }

        private void ClosePanel()
        {
            // Detaching both handlers first means a second event cannot start another close.
            playerCharacter.IsMovingChangedEvent -= OnIsMovingChanged;
            world.SwitchSubworldEvent -= OnSubworldSwitch;
            Shrink();
        }

        private void Shrink()
        {
            // Killing the open sequence stops a half-finished open from fighting the close over
            // sizeDelta.
            openSequence.Kill();
            Sequence closeSequence = DOTween.Sequence();
            // This tween runs alongside the close sequence rather than in it; an alpha of 100 out
            // of 255 leaves the panel translucent.
            backPanelImage.DOColor(new Color32(0, 0, 0, 100), 0.3f);
            closeSequence.Append(explanationCanvasGroup.DOFade(0, 0.2f));
            // The closed size is a fixed 240 by 65, independent of openedSize.
            closeSequence.Append(backPanelTransform.DOSizeDelta(new Vector2(240, 65), 0.3f));
            closeSequence.Append(textCanvasGroup.DOFade(1, 0.3f));
            // Destroying the container only after the fades keeps the explanation visible until it
            // has faded out.
            closeSequence.AppendCallback(() => { Destroy(explanationContainer); });
            closeSequence.Play();
        }


        public void Show()
        {
            AnimateOpen();
        }

        public class Factory : PlaceholderFactory<string, string, PlayModeSmallTitle>
        {
            [Inject]
            public Factory() { }
        }
    }
}
