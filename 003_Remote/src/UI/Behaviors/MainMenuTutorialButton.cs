/*
 * Enables or disables a tutorial button depending on whether an optional tutorial manager reports
 * a tutorial as available, and shows the tutorial on click. Construction builds an enable/disable
 * command for the serialized button. Without a manager, the command runs once as created with
 * false. With a manager, availability is checked again on every ChangeSectionSignal and every
 * OnEnable.
 */
using System;
using Commands;
using MainMenu;
using UI.Slides.Managers;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Zenject;

namespace UI.Behaviors
{
	public class MainMenuTutorialButton : MonoBehaviour, IPointerClickHandler
	{
		[SerializeField]
		private Button button;

		ITutorialManager tutorialManager;
		private SignalBus signalBus;

		EnableDisableButtonCommand enableBtn;

		[Inject]
		public void Construct([InjectOptional] ITutorialManager tutorialManager, SignalBus signalBus,
			EnableDisableButtonCommand.Factory enableBtnFactory)
		{
			this.signalBus = signalBus;

			enableBtn = enableBtnFactory.Create(button, false);

			enableBtn.Button = button;
			if (tutorialManager == null)
			{
				enableBtn.Execute();
			}
			else if (tutorialManager != null)
			{
				signalBus.Subscribe<ChangeSectionSignal>(OnSectionChanged);
				this.tutorialManager = tutorialManager;
			}
		}
		
		private void OnSectionChanged(ChangeSectionSignal obj)
		{
			enableBtn.IsEnabling = tutorialManager.IsAvailable();
			enableBtn.Execute();
		}

		public void OnPointerClick(PointerEventData eventData)
		{
			tutorialManager.ShowTutorial(false);
		}

		private void OnEnable()
		{
			enableBtn.IsEnabling = tutorialManager != null && tutorialManager.IsAvailable();
			enableBtn.Execute();
		}

		private void OnDestroy()
		{
			// TryUnsubscribe does not fail when no subscription was made, which happens when no
			// tutorial manager was injected.
			signalBus.TryUnsubscribe<ChangeSectionSignal>(OnSectionChanged);
		}
	}
}
