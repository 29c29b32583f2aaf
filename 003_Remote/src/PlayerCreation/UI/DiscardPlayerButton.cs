/*
 * Button that throws away unsaved appearance edits by reloading the baseline metadata. It starts
 * disabled and follows SaveRequiredChangeEvent, so it is clickable only while there are changes to
 * discard.
 */
using Commands;
using Events;
using Remote;
using Remote.ExceptionCommands;
using UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace PlayerCreation.UI
{
    public class DiscardPlayerButton : MonoBehaviour, IPointerClickHandler
    {
        private CharacterCreationManager characterCreationManager;
        private EnableDisableButtonCommand enableBtnCommand;
        private FailLoadRetryCommand failLoadRetryCommand;
        private IWebExceptionHandler webExceptionHandler;

        [Zenject.Inject]
        public void Construct(CharacterCreationManager characterCreationManager,
            EnableDisableButtonCommand.Factory enableBtnFactory, IWebExceptionHandler webExceptionHandler,
            FailLoadRetryCommand failLoadRetryCommand)
        {
            this.characterCreationManager = characterCreationManager;
            enableBtnCommand = enableBtnFactory.Create(GetComponent<Button>(), false);
            enableBtnCommand.Execute();
            this.webExceptionHandler = webExceptionHandler;
            this.failLoadRetryCommand = failLoadRetryCommand;

            this.characterCreationManager.SaveRequiredChangeEvent += OnSaveRequiredChange;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // The button is disabled while the reload runs; clearing SaveRequired afterwards keeps
            // it disabled through OnSaveRequiredChange.
            enableBtnCommand.IsEnabling = false;
            enableBtnCommand.Execute();


            // LoadCharacter replaces Metadata at once, so part buttons re-highlight immediately,
            // but SaveRequired is cleared only after equipping resolves. A failure is logged and
            // leaves the button disabled; for web errors it also shows a popup that offers the
            // retry command.
            characterCreationManager.LoadCharacter()
                .Then(() => { characterCreationManager.SaveRequired = false; })
                .Catch(
                    ex =>
                    {
                        Debug.LogException(ex);
                        var webExc = ex as WebRequestException;
                        if (webExc != null)
                        {
                            webExceptionHandler.DisplayWebRequestException(webExc,
                                WebExceptionButtons.Close,
                                failLoadRetryCommand);
                        }
                    });
        }

        /// <summary>
        /// The argument is the new SaveRequired value, so the button's enabled state tracks whether
        /// there is anything to discard.
        /// </summary>
        private void OnSaveRequiredChange(object sender, bool e)
        {
            enableBtnCommand.IsEnabling = e;
            enableBtnCommand.Execute();
        }
    }
}
