/*
 * Wraps a bubble view so that Open returns a promise that resolves only when the bubble is closed,
 * either by Close or by the view's close button, which is wired to Close in the constructor.
 */
using RSG;
using TriggerSystem.BarkBubbles.PlayBarkBubble;
using UnityEngine;
using UnityEngine.Events;
using Utils;

namespace TriggerSystem.BarkBubbles
{
    public class FullScreenBubbleController : IPlayBubble
    {
        private readonly IPlayBubbleView view;
        private Promise promise;

        protected FullScreenBubbleController(IPlayBubbleView view, Transform bubbleTransform)
        {
	        this.view = view;
	        Transform = bubbleTransform;
            view.CloseButton.onClick.AddListener(Close);
        }

	    public bool IsOpen => view.IsOpen;

	    public Transform Transform { get; private set; }

        public virtual IPromise Open()
        {
	        // Calling Open again while the bubble is open returns the same pending promise and
	        // does not reopen the view.
	        if (promise != null) return promise;
	        
            promise = new Promise();
            view.Open().Catch(Debug.LogException);
            return promise;
        }

        public virtual void Close()
        {
            // View errors are logged rather than passed on; clearing the promise afterwards lets
            // the next Open start a fresh one.
            promise?.Resolve();
            view.Close().Catch(Debug.LogException);
            promise = null;
        }
    }
}
