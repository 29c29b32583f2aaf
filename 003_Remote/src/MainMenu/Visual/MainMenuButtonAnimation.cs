/*
 * Plays a button's intro animation once after a delay, then lets pointer hover raise the panel and
 * image and lower them again. PlayAnimation, started in Awake, rebinds the Animator, pauses it for
 * the delay, and lets it run to the end. It then records the resting Y positions that the hover
 * tweens start from. Hover events that arrive before then wait for isAnimationFinished and act
 * only if the pointer is still in the matching state. If the intro never finished, OnEnable skips
 * ahead with a ForceComplete trigger.
 */
using DG.Tweening;
using RSG;
using UnityEngine;
using UnityEngine.EventSystems;
using Utils.Timer;
using Zenject;

namespace MainMenu.Visual
{
    [RequireComponent(typeof(Animator))]
    public class MainMenuButtonAnimation : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        [SerializeField] private float delay;
        [SerializeField] private RectTransform panel;
        [SerializeField] private RectTransform image;
        [SerializeField] private float hoverAnimLength = 0.2f;
        [SerializeField] private float hoverPositionOffset = 10f;

        private ITimer timer;
        private Animator animator;
        private float panelYPos;
        private float imageYPos;
        private Sequence sequence;

        private bool isAnimationFinished;
        private bool isPointerOver;

        [Inject]
        public void Construct(ITimer timer)
        {
            this.timer = timer;
        }

        private void Awake()
        {
            animator = GetComponent<Animator>();
            PlayAnimation();
        }

        private void PlayAnimation()
        {
            animator.enabled = true;
            animator.Rebind();
            // Disabling the Animator after one frame holds the rebound first pose during the delay
            // instead of letting the animation play at once.
            timer.WaitForEndOfFrame()
                .Then(() =>
                {
                    animator.enabled = false;
                })
                .Then(() => timer.WaitFor(delay))
                .Then(() =>
                {
                    animator.enabled = true;
                })
                .Then(() => timer.WaitWhile(time => gameObject.activeInHierarchy
                                                    && animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1.0f))
                .Then(() =>
                {
                    animator.enabled = false;
                    // If the object went inactive, the positions are not captured and
                    // isAnimationFinished stays false. OnEnable then finishes the intro later.
                    if (!gameObject.activeInHierarchy) return;
                    panelYPos = panel.localPosition.y;
                    imageYPos = image.localPosition.y;
                    isAnimationFinished = true;
                })
                .Catch(Debug.LogException);
        }

        public void Enlarge()
        {
            // Killing the previous sequence stops a half-played Reduce from fighting this tween.
            sequence?.Kill();
            sequence = DOTween.Sequence();
            // Example: with panelYPos 0 and the default offset 10, the panel moves from y 0 to y
            // 10 over 0.2 seconds. Join moves the image by the same offset at the same time.
            sequence.Append(DOVirtual.Float(panelYPos, panelYPos + hoverPositionOffset, hoverAnimLength, f =>
            {
                panel.localPosition = new Vector2(panel.localPosition.x, f);
            }));
            sequence.Join(DOVirtual.Float(imageYPos, imageYPos + hoverPositionOffset, hoverAnimLength, f =>
            {
                image.localPosition = new Vector2(image.localPosition.x, f);
            }));
        }

        public void Reduce()
        {
            sequence?.Kill();
            sequence = DOTween.Sequence();
            // Starts from the raised position, not the current one, so a Reduce that interrupts
            // Enlarge jumps to the top before it descends.
            sequence.Append(DOVirtual.Float(panelYPos + hoverPositionOffset, panelYPos, hoverAnimLength, f =>
            {
                panel.localPosition = new Vector2(panel.localPosition.x, f);
            }));
            sequence.Join(DOVirtual.Float(imageYPos + hoverPositionOffset, imageYPos, hoverAnimLength, f =>
            {
                image.localPosition = new Vector2(image.localPosition.x, f);
            }));
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            isPointerOver = true;
            // A hover that arrives before the intro ends is deferred. If the pointer has left by
            // the time it runs, the deferred Enlarge is skipped.
            if (isAnimationFinished) Enlarge();
            else timer.WaitUntil(time => isAnimationFinished)
                .Then(() =>
                {
                    if (!isPointerOver) return;
                    Enlarge();
                });
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            isPointerOver = false;
            if (isAnimationFinished) Reduce();
            else timer.WaitUntil(time => isAnimationFinished)
                .Then(() =>
                {
                    if (isPointerOver) return;
                    Reduce();
                });
        }

        private void OnEnable()
        {
            // Nothing to do if the intro already finished or the Animator is still running it from
            // PlayAnimation.
            if(isAnimationFinished || animator.enabled)
                return;
            
            animator.enabled = true;
            animator.Rebind();
            // The ForceComplete trigger is set on the rebound Animator. One frame later, the
            // current positions are read as the resting ones.
            animator.SetTrigger("ForceComplete");
            timer.WaitForEndOfFrame()
                .Then(() =>
                {
                    animator.enabled = false;
                    panelYPos = panel.localPosition.y;
                    imageYPos = image.localPosition.y;
                    isAnimationFinished = true;
                });
        }

        private void OnDisable()
        {
            // Returns the panel and image to their resting Y when the button is disabled,
            // animating down from the raised position.
            Reduce();
        }

        private void OnDestroy()
        {
            sequence?.Kill();
        }
    }
}
