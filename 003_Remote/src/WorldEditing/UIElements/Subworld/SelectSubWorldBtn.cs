/*
 * Card for one subworld in the panel list. It shows the name, the 1-based number, a price tag when
 * a WriteAsYouBuildModel is bound, and a marker when the subworld's texts need revision. The
 * island turns orange when this is the world's active subworld. It gets a halo, the sub-button
 * panel and a pulse when it is the panel's selected subworld. Panel-model events switch it into
 * reorder mode, where the island grows and drag is enabled. In limited-construction challenges
 * they also switch it into a delete-choice mode. ShrinkDelete plays a removal animation, destroys
 * the card and resolves a promise. OnDestroy removes the handlers added in Construct and the
 * Subworld setter.
 */
using System;
using System.Linq;
using Database.Rules;
using DG.Tweening;
using Remote.WebServices.Responses.DataModels;
using RSG;
using TextManagement;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using Utils;
using WorldEditing.WriteAsYouBuild;
using Worlds.Interfaces;
using Worlds.Models;
using Zenject;
using EventArgs = System.EventArgs;

namespace WorldEditing.UIElements.Subworld
{
    public class SelectSubWorldBtn : MonoBehaviour, IPointerClickHandler
    {
        [SerializeField] private RectTransform containerTransform;
        [SerializeField] private DeleteSubworldBtn deleteBtn;

        [SerializeField] private GameObject duplicateBtn;
        [SerializeField] private Image haloImage;

        [SerializeField] private GameObject infoPanel;

        [SerializeField] private GameObject islandGameObject;

        [SerializeField] private GameObject islandPanel;

        [SerializeField] private Image leftArrow;

        [SerializeField] private TextMeshProUGUI nameField;

        [SerializeField] private TextMeshProUGUI numberField;

        [SerializeField] private GameObject playBtn;

        [SerializeField] private TextMeshProUGUI priceField;

        [SerializeField] private GameObject priceTagContainer;

        [SerializeField] private GraphicRaycaster raycaster;

        [SerializeField] private GameObject reorderBtn;

        [SerializeField] private Image rightArrow;

        [SerializeField] private GameObject subBtnPanel;

        [SerializeField] private GameObject textRevisionIcon;

        /// <summary>
        /// Created anew by each ShrinkDelete call and resolved only after the fade finishes.
        /// </summary>
        private Promise animationPromise;
        private CanvasGroup infoCanvasGroup;
        private bool isBeingOrdered;
        private CanvasGroup islandCanvasGroup;
        /// <summary>
        /// Tracks panel selection so the pulse starts or rewinds only on a real change, not on
        /// repeated events.
        /// </summary>
        private bool isSelected;
        private SubWorldPanelModel panelModel;

        /// <summary>
        /// Created lazily by AnimatePulse and then reused; it stays null until the card is first
        /// selected or pulses for deletion.
        /// </summary>
        private Tweener pulseTweener;

        private ReorderableListElement reorderable;

        private SubWorldModel subworld;

        private ITextEntryManager textEntryManager;

        private IWorld world;


        /// <summary>
        /// Zenject passes subworld and isLast from the Factory. The order matters: world and
        /// textEntryManager must be set before the Subworld setter, HighlightActive and
        /// HasTextRevision use them.
        /// </summary>
        [Inject]
        private void Construct(SubWorldModel subworld, bool isLast, SubWorldPanelModel panelModel,
            IChallengeProvider challengeProvider, IWorld world, ITextEntryManager textEntryManager,
            [InjectOptional] Installers.DebugSettings debugSettings,
            [InjectOptional] WriteAsYouBuildModel writeAsYouBuildModel)
        {
            haloImage.gameObject.SetActive(false);
            this.world = world;
            this.textEntryManager = textEntryManager;

            // Goes through the property so the delete button gets this subworld's id and the view
            // follows ModelUpdated.
            Subworld = subworld;

            world.WorldLoadedEvent += OnSubworldActive;
            world.SwitchSubworldEvent += OnSubworldActive;
            HighlightActive();

            // Under limited construction the delete button starts hidden at 50x50 and appears only
            // while the panel asks for a subworld to delete.
            if (challengeProvider.CurrentChallenge.Rules.LimitedConstruction)
            {
                deleteBtn.GetComponent<RectTransform>().sizeDelta = new Vector2(50, 50);
                deleteBtn.gameObject.SetActive(false);
                // Subscribes through the parameter, because the field is assigned a few lines
                // later.
                panelModel.RequireDeleteEvent += OnRequireDelete;
            }

            // Disable at start, until required
            subBtnPanel.SetActive(false);

            // Save reference
            this.panelModel = panelModel;

            // Start pulse animation when btn has been clicked
            this.panelModel.InitReorderEvent += OnInitReorder;
            this.panelModel.StopReorderEvent += OnStopReorder;

            this.panelModel.SelectedSubworldChangedEvent += OnSelectedSubworldChanged;
            if (writeAsYouBuildModel != null)
            {
                priceTagContainer.SetActive(true);
                priceField.text = subworld.BuildPointValue.ToString();
            }
            else
            {
                priceTagContainer.SetActive(false);
            }


            // Compared by reference, so the card counts as selected only if the panel holds this
            // exact model instance.
            if (panelModel.SelectedSubWorld == Subworld)
                DoSelected();

            // Hide Arrows if needed
            if (subworld.OrderPosition == 0)
                HideLeftArrow();
            // isLast comes from the factory; the first card loses its left arrow and the last its
            // right one.
            if (isLast)
                HideRightArrow();

            // Fetched at the end of Construct; EnableDisable uses them only from the delete-choice
            // handlers, which fire later.
            infoCanvasGroup = infoPanel.GetComponent<CanvasGroup>();
            islandCanvasGroup = islandPanel.GetComponent<CanvasGroup>();

            textRevisionIcon.SetActive(HasTextRevision());
        }

        /// <summary>
        /// Each assignment moves the ModelUpdated subscription from the old model to the new one,
        /// so only the current model refreshes the name and number.
        /// </summary>
        public SubWorldModel Subworld
        {
            get => subworld;
            set
            {
                if (subworld != null)
                {
                    subworld.ModelUpdated -= SubworldOnModelUpdated;
                }

                subworld = value;
                deleteBtn.ToDeleteId = subworld.ID;
                if (value != null)
                {
                    RefreshView();
                }
                subworld.ModelUpdated += SubworldOnModelUpdated;
            }
        }

        /// <summary>
        /// Returns early when nothing changes, so the tweens and toggles run only on a real
        /// transition. Entering rewinds the pulse to its base scale, grows the island to 1.3 over
        /// 0.4 s and enables drag. Leaving snaps the scale back to 1 and resumes any existing pulse
        /// tween.
        /// </summary>
        public bool IsBeingOrdered
        {
            get => isBeingOrdered;
            set
            {
                // Checks if it needs to change
                if (value == isBeingOrdered)
                    return;

                isBeingOrdered = value;

                if (isBeingOrdered)
                {
                    ArrowsVisible = false;
                    pulseTweener?.Rewind();
                    islandGameObject.transform.DOScale(new Vector3(1.3f, 1.3f, 1f), 0.4f);
                    numberField.gameObject.SetActive(false);
                    Reorderable.enabled = true;
                    textRevisionIcon.SetActive(false);
                }
                else
                {
                    // Reset scale
                    islandGameObject.transform.localScale = new Vector3(1f, 1f, 1f);
                    numberField.gameObject.SetActive(true);
                    ArrowsVisible = true;
                    Reorderable.enabled = false;
                    textRevisionIcon.SetActive(HasTextRevision());
                    // Restart scale tween if selected
                    pulseTweener?.Play();
                }
            }
        }
        
        /// <summary>
        /// Looked up once and cached; it can be null if the component is absent.
        /// </summary>
        private ReorderableListElement Reorderable
        {
            get
            {
                if (reorderable == null)
                    reorderable = GetComponent<ReorderableListElement>();

                return reorderable;
            }
        }
        
        /// <summary>
        /// The getter reads only the left arrow, which is enough because the setter always changes
        /// both. Arrows hidden with HideWithColor stay transparent even when set active here.
        /// </summary>
        public bool ArrowsVisible
        {
            get => leftArrow.gameObject.activeSelf;
            set
            {
                // All together
                leftArrow.gameObject.SetActive(value);
                rightArrow.gameObject.SetActive(value);
            }
        }

        /// <summary>
        /// Only updates the panel model; the halo and pulse follow through
        /// SelectedSubworldChangedEvent.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            panelModel.SelectedSubWorld = Subworld;
        }

        private void SubworldOnModelUpdated(object sender, EventArgs e)
        {
            RefreshView();
        }

        private void OnSubworldActive(object sender, EventArgs e)
        {
            HighlightActive();
        }

        /// <summary>
        /// Enters delete-choice mode. Every card shows its sub-button panel, and only the
        /// unselected cards show the delete button and pulse. The selected card's pulse is paused.
        /// The other sub-buttons are hidden, and input to the info and island panels is blocked.
        /// The cancel and deleted subscriptions made here are removed by StopRequireDelete.
        /// </summary>
        private void OnRequireDelete(object sender, EventArgs e)
        {
            subBtnPanel.SetActive(true);

            deleteBtn.gameObject.SetActive(!isSelected);

            if (isSelected)
                pulseTweener.Pause();
            else
                AnimatePulse();

            duplicateBtn.SetActive(false);
            reorderBtn.SetActive(false);
            playBtn.SetActive(false);

            panelModel.SubWorldDeletedEvent += OnRequiredSubworldDeleted;
            panelModel.CancelRequireDeleteEvent += OnCancelRequireDelete;

            EnableDisable(false);
        }

        private void OnCancelRequireDelete(object sender, EventArgs e)
        {
            StopRequireDelete();
        }

        private void OnRequiredSubworldDeleted(object sender, EventArgs e)
        {
            StopRequireDelete();
        }

        /// <summary>
        /// Undoes OnRequireDelete. The selected card resumes its pulse, the others pause. Input
        /// comes back, the sub-button panel is hidden and the normal sub-buttons are shown again.
        /// </summary>
        private void StopRequireDelete()
        {
            if (isSelected)
                AnimatePulse();
            else
                pulseTweener.Pause();

            EnableDisable(true);

            subBtnPanel.SetActive(false);

            panelModel.CancelRequireDeleteEvent -= OnCancelRequireDelete;
            panelModel.SubWorldDeletedEvent -= OnRequiredSubworldDeleted;

            deleteBtn.gameObject.SetActive(false);
            duplicateBtn.SetActive(true);
            reorderBtn.SetActive(true);
            playBtn.SetActive(true);
        }

        /// <summary>
        /// Sets both raycast blocking and interactability on the info and island canvas groups
        /// together.
        /// </summary>
        private void EnableDisable(bool isEnabled)
        {
            infoCanvasGroup.blocksRaycasts = isEnabled;
            infoCanvasGroup.interactable = isEnabled;

            islandCanvasGroup.blocksRaycasts = isEnabled;
            islandCanvasGroup.interactable = isEnabled;
        }


        /// <summary>
        /// Drag starts disabled and is enabled only while IsBeingOrdered is true.
        /// </summary>
        private void Start()
        {
            // Disable dnd since the start
            if (Reorderable)
                Reorderable.enabled = false;
        }

        /// <summary>
        /// While this card is being reordered, a left-button press for which
        /// MouseUtils.IsObjectAtMouse with this card's raycaster returns false ends reordering for
        /// the whole panel.
        /// </summary>
        private void Update()
        {
            if (!IsBeingOrdered || !Input.GetMouseButtonDown(0) ||
                MouseUtils.IsObjectAtMouse(raycaster))
                return;

            panelModel.StopReorder();
        }

        /// <summary>
        /// Broadcast to every card; only a card that is reordering reacts.
        /// </summary>
        private void OnStopReorder(object sender, EventArgs e)
        {
            if (IsBeingOrdered)
                IsBeingOrdered = false;
        }

        /// <summary>
        /// Broadcast to every card with the chosen card as content; only that card enters reorder
        /// mode.
        /// </summary>
        private void OnInitReorder(object sender, Events.EventArgs<SelectSubWorldBtn> e)
        {
            // Am I the chosen one?
            if (e.Content == this)
            {
                IsBeingOrdered = true;
            }
        }
        
        private void OnSelectedSubworldChanged(object sender, EventArgs e)
        {
            // Am I the chosen one?
            if (panelModel.SelectedSubWorld == subworld)
            {
                DoSelected();
            }
            else
            {
                DoUnselected();
            }
        }

        /// <summary>
        /// Despite the local variable's name, this filters entries by this card's Subworld.ID, not
        /// by the world's active subworld.
        /// </summary>
        private bool HasTextRevision()
        {
            var textEntriesInActiveSubworld = textEntryManager.GetEntries(x => x.SubWorldId == Subworld.ID);

            return textEntriesInActiveSubworld.Any(x => x.NeedsRevision);
        }

        private void DoSelected()
        {
            haloImage.gameObject.SetActive(true);
            subBtnPanel.SetActive(true);
            // Starts the pulse only when changing from unselected, so a repeated selection event
            // does not restart it.
            if (!isSelected)
                AnimatePulse();
            isSelected = true;
        }

        private void DoUnselected()
        {
            haloImage.gameObject.SetActive(false);
            subBtnPanel.SetActive(false);
            // Rewind puts the island back at its starting scale; pulseTweener may still be null
            // here.
            if (isSelected)
                pulseTweener?.Rewind();
            isSelected = false;
        }

        /// <summary>
        /// Infinite yoyo loop that scales the island to 1.15 and back, 0.8 s each way.
        /// </summary>
        private void AnimatePulse()
        {
            // Create pulse tweener if needed
            if (pulseTweener == null)
                pulseTweener =
                    islandGameObject.transform.DOScale(new Vector3(1.15f, 1.15f, 1f), 0.8f).SetLoops(-1, LoopType.Yoyo);

            pulseTweener.Play();
        }

        private void HighlightActive()
        {
            // Orange when this card is the world's active subworld, blue otherwise; this is
            // separate from panel selection, which the halo shows.
            Color32 selectedColor = world.ActiveSubWorld.ID == subworld.ID
                ? new Color32(255, 168, 0, 255)
                : new Color32(3, 164, 224, 255);
            islandGameObject.GetComponent<Image>().color = selectedColor;
        }

        /// <summary>
        /// Timeline: the arrows fade over 0.2 s, the container width shrinks to 0 from 0.2 s to 0.9
        /// s, and the canvas group fades from 0.3 s to 0.8 s. The end of the fade destroys the card
        /// and resolves the returned promise. The root object needs a CanvasGroup.
        /// </summary>
        public IPromise ShrinkDelete()
        {
            // Stop scaling so that we can get its initial position to tween it correctly.
            pulseTweener?.Rewind();

            animationPromise = new Promise();

            // Disable number field
            numberField.gameObject.SetActive(false);

            // Text container effect
            infoPanel.SetActive(false);
            leftArrow.GetComponent<Image>().DOColor(new Color32(0, 0, 0, 0), 0.2f);
            rightArrow.GetComponent<Image>().DOColor(new Color32(0, 0, 0, 0), 0.2f);
            containerTransform.DOSizeDelta(new Vector2(0, containerTransform.rect.height), 0.7f).SetDelay(0.2f);

            // And visual garbage
            GetComponent<CanvasGroup>().DOFade(0, 0.5f).SetDelay(0.3f).OnComplete(OnAnimationComplete);

            return animationPromise;
        }

        /// <summary>
        /// Unity destroys the object at the end of the frame, so Resolve still runs while the card
        /// exists, and OnDestroy unsubscribes afterwards.
        /// </summary>
        private void OnAnimationComplete()
        {
            Destroy(gameObject);
            animationPromise.Resolve();
        }

        /// <summary>
        /// RequireDeleteEvent is removed even if it was never added, which C# events allow.
        /// </summary>
        private void OnDestroy()
        {
            subworld.ModelUpdated -= SubworldOnModelUpdated;
            panelModel.SelectedSubworldChangedEvent -= OnSelectedSubworldChanged;
            panelModel.InitReorderEvent -= OnInitReorder;
            panelModel.StopReorderEvent -= OnStopReorder;
            panelModel.RequireDeleteEvent -= OnRequireDelete;
            world.WorldLoadedEvent -= OnSubworldActive;
            world.SwitchSubworldEvent -= OnSubworldActive;
        }

        private void RefreshView()
        {
            nameField.text = subworld.Name;
            // Zero-based position shown as 1-based, e.g. OrderPosition 2 gives "3".
            numberField.text = (subworld.OrderPosition + 1).ToString();
        }

        public void HideRightArrow()
        {
            HideWithColor(rightArrow);
        }

        public void HideLeftArrow()
        {
            HideWithColor(leftArrow);
        }

        /// <summary>
        /// Hides with full transparency instead of deactivating, so ArrowsVisible cannot bring the
        /// arrow back.
        /// </summary>
        private void HideWithColor(Image img)
        {
            img.color = new Color32(0, 0, 0, 0);
        }

        /// <summary>
        /// The two factory arguments match the subworld and isLast parameters of Construct.
        /// </summary>
        public class Factory : PlaceholderFactory<SubWorldModel, bool, SelectSubWorldBtn>
        {
        }
    }
}
