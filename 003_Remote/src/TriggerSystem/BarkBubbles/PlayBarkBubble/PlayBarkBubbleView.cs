/*
 * Speech-bubble view attached under a world object that sizes itself to its text, keeps a fixed
 * offset from the object and animates open and closed with DOTween. Construct wires the camera,
 * timer, colours and click relays. Start measures the text after short delays and, half a second
 * later, computes the offset and anchor position that FixedUpdate then applies every physics step.
 * Open and Close go through AnimateBubble, which moves the play mode camera and updates IsOpen and
 * the sorting order at once, then plays a tween sequence whose end resolves the returned promise.
 */
using System;
using DG.Tweening;
using I2.Loc;
using Isometric.Cameras;
using Utils.Timer;
using Remote.WebServices.Responses.DataModels;
using RSG;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Utils;
using Utils.UI;
using WorldObject;
using Zenject;

namespace TriggerSystem.BarkBubbles.PlayBarkBubble
{
    public class PlayBarkBubbleView : MonoBehaviour, IPlayBubbleView
    {
        /// <summary>
        /// Duration in seconds of every tween in the open and close sequence.
        /// </summary>
        public const float ANIMATION_LENGTH = 0.3f;
        /// <summary>
        /// Bubble text width used for very long text, wider than the default maxDimensions.x.
        /// </summary>
        private const float LONG_TEXT_WIDTH = 850f;
        [Header("Components")]
        [SerializeField] private Canvas canvas;
        [SerializeField] private RectTransform bubbleContainer;
        [SerializeField] private RectTransform bubble;
        [SerializeField] private CanvasGroup bubbleGroup;
        [SerializeField] private CanvasGroup contentGroup;
        [SerializeField] private CanvasGroup scrollbarGroup;
        [SerializeField] private TextMeshProUGUI textField;
        [SerializeField] private GameObject arrowObject;
        [SerializeField] private Image bubbleImage;
        [SerializeField] private Button closeButton;
        [Header("Animation/Size config")]
        [SerializeField] private Vector2 padding = new Vector2(75, 20);
        [SerializeField] private Vector2 minDimensions = new Vector2(200, 0);
        [SerializeField] private Vector2 maxDimensions = new Vector2(500, 400);
        [Header("Colors")]
        [SerializeField] private Color objectBubbleColor = new Color32(145, 255, 249, 255);
        [SerializeField] private Color npcBubbleColor = new Color32(255, 150, 150, 255);
        private Vector2 bubbleTextDimensions;
        /// <summary>
        /// Size of the bubble at Start, which closing animates back to.
        /// </summary>
        private Vector2 closedDimensions;
        private IsoVisualContainer isoVisualContainer;
        private Vector3 offset;
        private Vector3 parentPosition;
        private PlayModeCamera playModeCamera;
        /// <summary>
        /// Width the text field was last forced to when it overflowed; it is reused as the bubble's
        /// base width.
        /// </summary>
        private float resizedWidth;
        private PlayBubbleStyle style;
        private ITimer timer;

        [Inject]
        public void Construct(PlayModeCamera playModeCamera, ITimer timer, PlayBubbleStyle style, TextEntry textEntry)
        {
            this.playModeCamera = playModeCamera;
            this.timer = timer;
            this.style = style;
            IsOpen = false;
            Text = textEntry.Latest().StudentText;
            BubbleAnimation = DOTween.Sequence();

            canvas.worldCamera = playModeCamera.MainCamera;
            // Base sorting order is 1 and an open bubble is raised to 2, so it sorts above
            // canvases still at 1.
            canvas.sortingOrder = 1;

            bubbleImage.color = ButtonColor;
            arrowObject.GetComponent<Image>().color = ButtonColor;

            var clickReceiver = bubble.GetComponent<ClickReceiver>();
            // Click and hover come from the bubble's ClickReceiver. Clicks are re-raised with this
            // view as the sender, and hover updates IsPointerOverThis.
            clickReceiver.OnClick += (sender, data) => OnClick?.Invoke(this, data);
            clickReceiver.PointerEnterEvent += (sender, data) => OnPointerEnter(data);
            clickReceiver.PointerExitEvent += (sender, data) => OnPointerExit(data);
        }

        public string Text
        {
            get => textField.text;
            set => textField.text = value;
        }

        public Button CloseButton => closeButton;
        public Sequence BubbleAnimation { get; private set; }
        public RectTransform BubbleContainer => bubbleContainer;

        public Color ButtonColor
        {
            get
            {
                // Any style other than the two handled ones throws.
                switch (style)
                {
                    case PlayBubbleStyle.ObjectBubble:
                        return objectBubbleColor;
                    case PlayBubbleStyle.NpcBubble:
                        return npcBubbleColor;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        public Color LabelColor => Color.black;
        public bool IsPointerOverThis { get; private set; }
        public float AnimLength => ANIMATION_LENGTH;

        public event EventHandler<PointerEventData> OnClick;
        public event EventHandler OnLateUpdate;
        public event EventHandler OnDisposed;

        public IPromise Open()
        {
            // An already open bubble resolves at once. Because IsOpen flips when the animation
            // starts, a second Open during the opening tween also returns immediately.
            if (IsOpen)
            {
                return PromiseUtil.Resolve();
            }

            CloseButton.gameObject.SetActive(true);

            return AnimateBubble(true);
        }

        public IPromise Close()
        {
            if (!IsOpen)
            {
                return PromiseUtil.Resolve();
            }

            CloseButton.gameObject.SetActive(false);

            return AnimateBubble(false);
        }

        public IPromise RefreshView()
        {
            // Re-measures the text and, if the bubble is open, animates it to the new open size;
            // errors are logged, not propagated.
            return DefineBubbleDimensions()
                .Then(() => IsOpen ? AnimateBubble(true) : PromiseUtil.Resolve())
                .Catch(Debug.LogException);
        }

        public bool IsOpen { get; private set; }

        public void OnPointerEnter(PointerEventData eventData)
        {
            IsPointerOverThis = true;
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            IsPointerOverThis = false;
        }

        public void Start()
        {
            // This call is not awaited: the measurement finishes later, while closedDimensions
            // captures the bubble's current size right away. The size is unaffected because
            // DefineBubbleDimensions changes the text field, not the bubble.
            DefineBubbleDimensions();
            closedDimensions = bubble.sizeDelta;

            timer.WaitFor(.5f).Then(() =>
            {
                //Set default offset for bubbles
                offset = WorldObjectUtils.GetTriggerBubblePos(transform.parent.gameObject, style == PlayBubbleStyle.NpcBubble);

                //Alter it depending on style
                switch (style)
                {
                    case PlayBubbleStyle.ObjectBubble:
                        // Object bubbles are raised 0.65 units above the base position and NPC
                        // bubbles a full unit.
                        offset += Vector3.up * .65f;
                        break;
                    case PlayBubbleStyle.NpcBubble:
                        offset += Vector3.up;
                        break;
                    default:
                        throw new ArgumentOutOfRangeException("style", style, null);
                }

                // Without a main camera the setup stops here. isoVisualContainer stays null and
                // parentPosition stays at Vector3.zero, and FixedUpdate then uses those values.
                if (Camera.main == null)
                {
                    return;
                }

                Transform parent = transform.parent;
                // The parent position is read only once, so later placement is relative to where
                // the parent stood at this moment.
                parentPosition = parent.position;
                isoVisualContainer = parent.GetComponentInChildren<IsoVisualContainer>();
                // A negative x scale on the visual container means the object is mirrored, so the
                // x offset is mirrored too: an offset of (0.3, 1.2, 0) becomes (-0.3, 1.2, 0).
                bubbleContainer.position = isoVisualContainer.transform.localScale.x < 0
                    ? parentPosition + new Vector3(-offset.x, offset.y, offset.z)
                    : parentPosition + offset;
            });
        }

        /// <summary>
        ///     Define the bubble dimensions to the view's, taking into account maximum and minimum dimensions
        /// </summary>
        private IPromise DefineBubbleDimensions()
        {
            // Waits a physics step and half a second so the text layout, including its
            // ContentSizeFitter, has sized the field before it is measured.
            return timer.WaitForFixedUpdate()
                .Then(() => timer.WaitFor(.5f))
                .Then(() =>
                {
                    var textDimensions = textField.rectTransform.rect.width;
                    // Text wider than maxDimensions.x gets a fixed width and unconstrained
                    // horizontal fitting so that it wraps, and text over 1500 wide gets
                    // LONG_TEXT_WIDTH. With the defaults, a 700-wide text is set to 500 and a
                    // 1600-wide text to 850.
                    if (textDimensions > maxDimensions.x)
                    {
                        resizedWidth = textDimensions > 1500 ? LONG_TEXT_WIDTH : maxDimensions.x;
                        textField.GetComponent<ContentSizeFitter>().horizontalFit = ContentSizeFitter.FitMode.Unconstrained;
                        textField.rectTransform.sizeDelta = new Vector2(resizedWidth, 0);
                    }

                    // Lets the layout rebuild the wrapped text before its final size is read.
                    return timer.WaitForEndOfFrame();
                })
                .Then(() =>
                {
                    var rect = textField.rectTransform.rect;
                    // With the defaults, a 120 by 150 text gives max(195, 200) by 170, which is
                    // 200 by 170. A text wrapped to 500 gives 575 on x, and one set to 850 gives
                    // 925, which is resizedWidth plus padding. Any height above 400 becomes 420.
                    bubbleTextDimensions = new Vector2
                    {
                        x = rect.width > maxDimensions.x
                            ? resizedWidth + padding.x
                            : Mathf.Max(rect.width + padding.x, minDimensions.x),
                        y = rect.height > maxDimensions.y
                            ? maxDimensions.y + padding.y
                            : Mathf.Max(rect.height + padding.y, minDimensions.y)
                    };

                    // Only a clamped height reaches maxDimensions.y + padding.y, so text that fits
                    // hides the scrollbar and gets fixed margins, while clamped text keeps the
                    // scrollbar visible.
                    if (bubbleTextDimensions.y < maxDimensions.y + padding.y)
                    {
                        scrollbarGroup.alpha = 0;
                        textField.margin = new Vector4(20, 30, 20, 30);
                    }
                })
                .Catch(Debug.LogException);
        }

        private IPromise AnimateBubble(bool doOpen)
        {
            if (doOpen)
            {
                // Opening moves the camera to the parent object using the bubble offset; closing
                // returns it to the character.
                playModeCamera.MoveToObject(transform.parent, offset.x, offset.y);
            }
            else
            {
                playModeCamera.MoveToCharacter();
            }

            //Increment orderInLayer only when opening / closing
            if (IsOpen != doOpen)
            {
                // State and sorting order change only on a real transition, so starting from 1 the
                // order never goes past 2 or below 1, even when RefreshView re-opens an open
                // bubble.
                canvas.sortingOrder += doOpen ? 1 : -1;
                IsOpen = doOpen;
            }

            // The tween starts on the next physics step, and the returned promise resolves when it
            // stops playing.
            return timer.WaitForFixedUpdate().Then(() => AnimateBubbleImplementation(doOpen));
        }

        private void LateUpdate()
        {
            // Relays Unity's LateUpdate to OnLateUpdate listeners each frame.
            OnLateUpdate?.Invoke(this, EventArgs.Empty);
        }

        private void OnDestroy()
        {
            // Tells listeners that the view is being destroyed.
            OnDisposed?.Invoke(this, EventArgs.Empty);
        }

        private void FixedUpdate()
        {
            // Runs every physics step. Until Start's delayed setup has found the visual container,
            // it uses the unmirrored offset.
            bubbleContainer.position = isoVisualContainer == null || isoVisualContainer.transform.localScale.x < 0
                ? parentPosition + new Vector3(-offset.x, offset.y, offset.z)
                : parentPosition + offset;
        }

        /// <summary>
        ///     Animate the bubble
        /// </summary>
        private IPromise AnimateBubbleImplementation(bool doOpen)
        {
            try
            {
                // Opening grows the bubble to the measured text size, and closing shrinks it back
                // to the size captured in Start.
                var sizeTarget = doOpen ? bubbleTextDimensions : closedDimensions;
                // Back easing overshoots the target near the end on open and pulls back before
                // shrinking on close.
                var ease = doOpen ? Ease.OutBack : Ease.InBack;

                // Each call builds a fresh sequence and stores it, so the IsPlaying check below
                // watches only the newest one.
                BubbleAnimation = DOTween.Sequence();
                BubbleAnimation.Append(bubble.DOSizeDelta(sizeTarget, ANIMATION_LENGTH).SetEase(ease));
                BubbleAnimation.Join(DOVirtual.Float(contentGroup.alpha, doOpen ? 1 : 0, ANIMATION_LENGTH, f => { contentGroup.alpha = f; }));
                // A closed bubble fades only to half opacity and stays visible, while its content
                // fades out fully.
                BubbleAnimation.Join(DOVirtual.Float(bubbleGroup.alpha, doOpen ? 1f : .5f, ANIMATION_LENGTH, f => { bubbleGroup.alpha = f; }));
            }
            catch (Exception ex)
            {
                // Errors while building the tweens become a rejected promise rather than an
                // exception.
                return PromiseUtil.Reject(ex);
            }

            // Resolves once the sequence is no longer playing, which is after about
            // ANIMATION_LENGTH seconds.
            return timer.WaitWhile(time => BubbleAnimation.IsPlaying());
        }
    }
}
