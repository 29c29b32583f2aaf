/*
 * Shows the bubble text and a close button full screen, using button and label colours that each
 * subclass supplies. Construct stores the UI manager and applies the colours, so it must run
 * before Open or Close, which both use that manager. Open and Close set IsOpen, ask the manager to
 * show or hide this window, and return a promise that is already resolved.
 */
using RSG;
using TMPro;
using UI;
using UI.Behaviors;
using UnityEngine;
using UnityEngine.UI;
using Utils;
using Worlds.Interfaces;

namespace TriggerSystem.BarkBubbles.PlayBarkBubble
{
    public abstract class FullScreenBubbleView : BaseUIWindow, IPlayBubbleView
    {
        [SerializeField] private TextMeshProUGUI textField;
        [SerializeField] private Button closeButton;
        private IUIManager uiManager;

        public abstract Color ButtonColor { get; }
        public abstract Color LabelColor { get; }

        public string Text
        {
            get => textField.text;
            set => textField.text = value;
        }

        public Button CloseButton => closeButton;
        public bool IsOpen { get; private set; }

        protected void Construct(IUIManager uiManager, IWorld world)
        {
            this.uiManager = uiManager;
            // ButtonColor and LabelColor are read here, so subclasses must be able to return them
            // while Construct runs.
            closeButton.image.color = ButtonColor;
            // Expects a TextMeshProUGUI somewhere under the close button to act as its label.
            closeButton.GetComponentInChildren<TextMeshProUGUI>().color = LabelColor;
        }

        public IPromise Open()
        {
            IsOpen = true;
            uiManager.ShowWindow(this);
            return PromiseUtil.Resolve();
        }

        public IPromise Close()
        {
            IsOpen = false;
            uiManager.HideWindow(this);
            return PromiseUtil.Resolve();
        }
    }
}
