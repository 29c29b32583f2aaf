/*
 * Renders one world block as a header plus one of three canvases (description, edit or classroom),
 * animated with DOTween fades and container resizes. It raises button events for a controller and
 * forwards the public-toggle event straight to the slider. Flags record whether the inputs were
 * edited, so WorldName and WorldDescription return either the input text or the model's values.
 * ResetUI copies the model into every field before each transition. Subscriptions made in
 * Construct are removed in OnDestroy.
 */
using System;
using DG.Tweening;
using I2.Loc;
using TMPro;
using UI.Behaviors.SliderButton;
using UI.UIElements.ButtonMenu.IslandSizeButtonMenu;
using UnityEngine;
using UnityEngine.UI;
using Users.Interfaces;
using Worlds.Data;
using Worlds.Interfaces;
using Zenject;

namespace UI.UIElements.ManagerWorldBlock
{
	public class ManagerWorldBlockView : MonoBehaviour
	{
		#region Colors
		
		private readonly Color32 PRIVATE_COLOR = new Color32(26, 130, 187, 255);
		private readonly Color32 PUBLIC_COLOR = new Color32(3, 187, 255, 255);
		#endregion Colors

		#region Public Events
		public event EventHandler PlayButtonClicked;
		public event EventHandler HeaderButtonClicked;
		public event EventHandler TrashButtonClicked;
		public event EventHandler EditButtonClicked;
		public event EventHandler OkButtonClicked;
		public event EventHandler CancelEditButtonClicked;

		/// <summary>
		/// Handlers attach directly to the slider's event, so the sender they receive is the
		/// EventSliderButton itself; the controller relies on this to switch the slider back.
		/// </summary>
		public event EventHandler<bool> ToggledEvent
		{
			add => sliderButton.ToggledEvent += value;
			remove => sliderButton.ToggledEvent -= value;
		}
		#endregion Public Events

		#region Unity Inspector Fields
		[SerializeField]
		private Image backgroundImage;
		[SerializeField]
		private RectTransform containerTransform;
		[SerializeField]
		private CanvasGroup descriptionCanvas;
		[SerializeField]
		private TextMeshProUGUI descriptionField;
		[SerializeField]
		private Button editButton;
		[SerializeField]
		private Button trashButton;
		[SerializeField]
		private Button headerButton;
		[SerializeField]
		private IslandInfo islandInfo;
		[SerializeField]
		private TextMeshProUGUI worldNameField;

		[Header("Edit Mode")]
		[SerializeField]
		private CanvasGroup editCanvas;
		[SerializeField]
		private Button cancelButton;
		[SerializeField]
		private Button okButton;
		[SerializeField]
		private Button playButton;
		[SerializeField]
		private TMP_InputField worldDescriptionInput;
		[SerializeField]
		private TMP_InputField worldNameInput;
		[SerializeField]
		private IslandSizeButtonMenu buttonMenu;

		[Header("Classroom View")]
		[SerializeField]
		private CanvasGroup classroomViewCanvas;
		[SerializeField]
		private Button classroomPlayButton;
		[SerializeField]
		private TextMeshProUGUI classroomDescriptionField;

		[Header("Public Toggle")]
		[SerializeField]
		private EventSliderButton sliderButton;
		[SerializeField]
		private TextMeshProUGUI publicField;
		[SerializeField]
		private GameObject publicToggleGroup;
		#endregion Unity Inspector Fields

		#region Private Readonly Fields

		/// <summary>
		/// True when the current user owns the world. ResetUI uses it to show or hide the public
		/// toggle.
		/// </summary>
		private bool UsersWorld => user.ID == model.UserID;
		#endregion Private Readonly Fields

		#region Public Properties
		/// <summary>
		/// Returns the input text only after the input raised a value change; otherwise it returns
		/// the model's name. This way a reset or untouched field reads as the saved value.
		/// </summary>
		public string WorldName
		{
			get
			{
				return worldNameChanged ? worldNameInput.text : model.Name;
			}
		}

		public string WorldDescription
		{
			get
			{
				return worldDescriptionChanged ? worldDescriptionInput.text : model.Description;
			}
		}

		public SubWorldSize IslandBtnState
		{
			get
			{
				return islandBtnState;
			}

			// NotSpecified is stored without touching the size menu or the confirm buttons.
			private set
			{
				islandBtnState = value;
				if (value == SubWorldSize.NotSpecified)
				{
					return;
				}

				buttonMenu.SelectBtnWithValue(value);
				RefreshConfirmBtns();
			}
		}
		#endregion Public Properties

		#region Unity Lifecycle Methods
		/// <summary>
		/// Start hides all three canvases after ResetUI, so the block starts collapsed. The
		/// classroom play button raises the same PlayButtonClicked as the edit one. For an unsaved
		/// world the public toggle is hidden, overriding the visibility ResetUI set.
		/// </summary>
		private void Start()
		{
			ResetUI();
			descriptionCanvas.gameObject.SetActive(false);
			editCanvas.gameObject.SetActive(false);
			classroomViewCanvas.gameObject.SetActive(false);

			headerButton.onClick.AddListener(() => HeaderButtonClicked?.Invoke(this, EventArgs.Empty));
			playButton.onClick.AddListener(() => PlayButtonClicked?.Invoke(this, EventArgs.Empty));
			trashButton.onClick.AddListener(() => TrashButtonClicked?.Invoke(this, EventArgs.Empty));
			editButton.onClick.AddListener(() => EditButtonClicked?.Invoke(this, EventArgs.Empty));
			okButton.onClick.AddListener(() => OkButtonClicked?.Invoke(this, EventArgs.Empty));
			cancelButton.onClick.AddListener(() => CancelEditButtonClicked?.Invoke(this, EventArgs.Empty));
			classroomPlayButton.onClick.AddListener(() => PlayButtonClicked?.Invoke(this, EventArgs.Empty));

			worldNameInput.onValueChanged.AddListener(OnWorldNameChange);
			worldDescriptionInput.onValueChanged.AddListener(x => worldDescriptionChanged = true);

			containerTransform.localScale = new Vector3(1, 1, 1);

			if (model.ID == 0)
			{
				publicToggleGroup.SetActive(false);
			}
		}

		private void OnDestroy()
		{
			model.PublicChangedEvent -= OnPublicChanged;
			buttonMenu.SelectionChanged -= OnIslandSizeChange;
		}
		#endregion Unity Lifecycle Methods

		#region Public Methods
		/// <summary>
		/// Subscribes to the island menu and to the model's public flag; OnDestroy removes both
		/// handlers.
		/// </summary>
		[Inject]
		public void Construct(IWorldModel model, IUser user)
		{
			this.model = model;
			this.user = user;
			buttonMenu.SelectionChanged += OnIslandSizeChange;
			model.PublicChangedEvent += OnPublicChanged;
		}

		private void OnIslandSizeChange(object sender, SubWorldSize e)
		{
			IslandBtnState = e;
		}

		private void OnPublicChanged(object sender, EventArgs e)
		{
			MakePublic(model.Public);
		}

		/// <summary>
		/// Sets the label, the slider position, and a 0.5-second tween of the background to the
		/// public or private color.
		/// </summary>
		private void MakePublic(bool isPublic)
		{
			publicField.text = LocalizationManager.GetTranslation(isPublic ? "success" : "failure");
			sliderButton.ToggledOn = isPublic;
			backgroundImage.DOColor(isPublic ? PUBLIC_COLOR : PRIVATE_COLOR, 0.5f);
		}

		private void OnWorldNameChange(string x)
		{
			worldNameChanged = true;
			RefreshConfirmBtns();
		}

		/// <summary>
		/// Discards edits that were not saved by copying the model into every field and clearing
		/// both changed flags. Once the model has an island type, the menu shows only that button
		/// and is disabled, so the size cannot be changed after it is chosen.
		/// </summary>
		private void ResetUI()
		{
			worldNameField.text = string.IsNullOrEmpty(model.Name) ? LocalizationManager.GetTranslation("teacher_world_new") : model.Name;
			worldNameInput.text = model.Name;
			descriptionField.text = worldDescriptionInput.text = classroomDescriptionField.text = model.Description;
			worldDescriptionChanged = false;
			worldNameChanged = false;
			islandInfo.Island = model.IslandType;
			publicToggleGroup.SetActive(UsersWorld);
			MakePublic(model.Public);
			if (model.IslandType != SubWorldSize.NotSpecified)
			{
				buttonMenu.ShowOnlyBtnWithValue(model.IslandType);
				buttonMenu.Enabled = false;
			}
			IslandBtnState = model.IslandType;
			RefreshConfirmBtns();
		}

		/// <summary>
		/// For example, an unsaved world named "A" with no island size selected gets disabled OK
		/// and play buttons. A saved world (nonzero ID) always has them enabled.
		/// </summary>
		private void RefreshConfirmBtns()
		{
			var matchesConditions = true;

			if (model.ID == 0)
			{
				//not saved yet
				matchesConditions = worldNameInput.text.Length != 0 && IslandBtnState != SubWorldSize.NotSpecified;
			}

			okButton.interactable = matchesConditions;
			playButton.interactable = matchesConditions;
		}

		/// <summary>
		/// Does nothing when no canvas is shown or a transition is running. The current canvas
		/// fades out over 0.2s, while the container shrinks to the collapsed height after a 0.18s
		/// delay. Only the resize clears isInTransition.
		/// </summary>
		public void Collapse()
		{
			if (currentCanvas == null || isInTransition)
			{
				return;
			}

			ResetUI();
			isInTransition = true;
			containerTransform.DOSizeDelta(new Vector2(containerTransform.anchorMax.x, COLLAPSED_HEIGHT), 0.2f, false).SetDelay(0.18f).OnComplete(()=> isInTransition = false);
			currentCanvas.DOFade(0f, 0.2f).OnComplete(() =>
			{
				currentCanvas.gameObject.SetActive(false);
				currentCanvas = null;
			});
		}

		public void ShowDescription()
		{
			ShowCanvas(descriptionCanvas, DESCRIPTION_HEIGHT);
		}

		public void ShowEdit()
		{
			ShowCanvas(editCanvas, EDIT_HEIGHT);
		}

		public void ShowClassroom()
		{
			ShowCanvas(classroomViewCanvas, DESCRIPTION_HEIGHT);
		}

		/// <summary>
		/// Requests made during a transition are dropped. The previous canvas fades out over 0.15s,
		/// the new one fades in over 0.2s after a 0.1s delay, and the container resizes over 0.3s.
		/// The resize completion is the only thing that ends the transition.
		/// </summary>
		private void ShowCanvas(CanvasGroup canvas, float containerHeight)
		{
			if (isInTransition)
			{
				return;
			}

			ResetUI();

			isInTransition = true;
			if (currentCanvas != null)
			{
				var hideCanvas = currentCanvas;
				hideCanvas.DOFade(0f, 0.15f).OnComplete(() => hideCanvas.gameObject.SetActive(false));
			}

			currentCanvas = canvas;
			canvas.gameObject.SetActive(true);
			canvas.alpha = 0;

			canvas.DOFade(1, 0.2f).SetDelay(0.1f);
			containerTransform.DOSizeDelta(new Vector2(containerTransform.anchorMax.x, containerHeight), 0.3f, false).OnComplete(()=> isInTransition = false);
		}

		#endregion Public Methods

		#region Private Members

		/// <summary>
		/// Container heights for each state: the description and classroom canvases share one
		/// height, and the edit canvas is taller.
		/// </summary>
		private const float DESCRIPTION_HEIGHT = 280;
		private const float EDIT_HEIGHT = 361;
		private const float COLLAPSED_HEIGHT = 78;

		private CanvasGroup currentCanvas;
		private bool isInTransition;
		private SubWorldSize islandBtnState;
		private IWorldModel model;
		private IUser user;
		private bool worldDescriptionChanged;
		private bool worldNameChanged;
		#endregion Private Members
	}
}
