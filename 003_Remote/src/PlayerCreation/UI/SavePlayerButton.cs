/*
 * Button that saves the edited character through CharacterCreationManager.SaveCharacter. It starts
 * disabled and follows SaveRequiredChangeEvent, so it is enabled only while there are unsaved
 * changes. It also disables itself while a save is running.
 */
using AssetManagement;
using Commands;
using Events;
using Remote;
using Remote.ExceptionCommands;
using UI;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace PlayerCreation.UI
{
    public class SavePlayerButton : MonoBehaviour
    {
        public Button Button;
        private CharacterCreationManager characterCreationManager;
        private EnableDisableButtonCommand enableBtnCommand;
        private FailLoadRetryCommand failLoadRetryCommand;
        private bool manualSaveEnabled;
        private IWebExceptionHandler webExceptionHandler;

        [Zenject.Inject]
        public void Construct(CharacterCreationManager characterCreationManager,
            EnableDisableButtonCommand.Factory enableBtnFactory, IWebExceptionHandler webExceptionHandler,
            FailLoadRetryCommand failLoadRetryCommand)
        {
            this.characterCreationManager = characterCreationManager;
            this.characterCreationManager.SaveRequiredChangeEvent += OnSaveRequiredChange;
            this.webExceptionHandler = webExceptionHandler;
            this.failLoadRetryCommand = failLoadRetryCommand;
            enableBtnCommand = enableBtnFactory.Create(GetComponent<Button>(), false);
            enableBtnCommand.IsEnabling = false;
            enableBtnCommand.Execute();
            Button.onClick.AddListener(SavePlayer);

        }

        private void OnSaveRequiredChange(object sender, bool e)
        {
            enableBtnCommand.IsEnabling = e;
            enableBtnCommand.Execute();
        }

        /// <summary>
        /// SaveCharacter clears SaveRequired at its start and sets it back on failure, and its
        /// Catch rethrows, so the Catch here still runs on errors.
        /// </summary>
        private void SavePlayer()
        {
            enableBtnCommand.IsEnabling = false;
            enableBtnCommand.Execute();

            characterCreationManager.SaveCharacter()
                .Then(() => { EnableButton(); })
                .Catch(ex =>
                {
                    EnableButton();
                    Debug.LogException(ex);
                    var webExc = ex as WebRequestException;
                    if (webExc != null)
                    {
                        // Web errors get a popup with Close and the retry command; other errors
                        // are only logged.
                        webExceptionHandler.DisplayWebRequestException(webExc,
                            WebExceptionButtons.Close,
                            failLoadRetryCommand);
                    }
                });
        }

        /// <summary>
        /// Re-enables only when there is still something to save: after a successful save
        /// SaveRequired is false and the button stays disabled, while after a failure it was set
        /// back to true.
        /// </summary>
        private void EnableButton()
        {
            if (!characterCreationManager.SaveRequired) return;
            enableBtnCommand.IsEnabling = true;
            enableBtnCommand.Execute();
        }
    }
}
