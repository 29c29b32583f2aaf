/*
 * Shows the password-choice panel and, after a choice, the finish panel; its three buttons only
 * raise events and leave every decision to the listening controller.
 */
using System;
using LoginScreen.LoginFlow.FamilyMode.Components;
using RSG;
using UnityEngine;
using UnityEngine.UI;

namespace LoginScreen.LoginFlow.FamilyMode
{
    public class FamilyFinishParamView : BaseLoginView
    {
        [SerializeField] private Button requirePasswordBtn = null;
        [SerializeField] private Button dontRequirePasswordBtn = null;
        [SerializeField] private Button backToMenuBtn = null;
        [SerializeField] private GameObject paramScreen = null;
        [SerializeField] private GameObject finishScreen = null;

        public event EventHandler RequirePasswordEvent;
        public event EventHandler DontRequirePasswordEvent;
        public event EventHandler BackToMenuEvent;

        private void Start()
        {
            // Start opens on the choice panel with the finish panel hidden, then routes each
            // button click to its event; a click with no subscriber does nothing.
            this.paramScreen.SetActive(true);
            this.finishScreen.SetActive(false);
            this.requirePasswordBtn.onClick.AddListener(
                () => { this.RequirePasswordEvent?.Invoke(this, EventArgs.Empty); });
            this.dontRequirePasswordBtn.onClick.AddListener(
                () => { this.DontRequirePasswordEvent?.Invoke(this, EventArgs.Empty); });
            this.backToMenuBtn.onClick.AddListener(() => { this.BackToMenuEvent?.Invoke(this, EventArgs.Empty); });
        }

        private void OnDestroy()
        {
            // Every listener added in Start is removed here, one call per button.
            this.requirePasswordBtn.onClick.RemoveAllListeners();
            this.dontRequirePasswordBtn.onClick.RemoveAllListeners();
            this.backToMenuBtn.onClick.RemoveAllListeners();
        }

        /// <summary>
        /// Delegates to the base SwitchPanel and hands back its promise.
        /// </summary>
        public IPromise ShowFinishScreen()
        {
            return SwitchPanel(this.paramScreen, this.finishScreen);
        }
    }
}
