/*
 * Demo send-to-teacher command that submits nothing. It shows an icon popup with the configured
 * submit image and the translated "demo_popup_submit" text, then returns a resolved promise.
 * ValidationErrors is a plain settable property that this class never assigns.
 */
using System.Collections.Generic;
using Commands.PromiseCommands.Interfaces;
using Database.Rules;
using Database.Rules.Prerequisites;
using Demo.Installer;
using I2.Loc;
using RSG;
using UI;
using UI.UIElements.Popup;
using Utils;
using WorldEditing.Commands;

namespace Demo.Command
{
	public class DemoSendToTeacherCommand : ISendToTeacherCommand
	{
		private readonly DemoInstaller.Settings demoSettings;
		private readonly IconTextPopup.Factory popupFactory;
		private readonly IUIManager uiManager;
		
		public DemoSendToTeacherCommand(IconTextPopup.Factory popupFactory, DemoInstaller.Settings demoSettings, IUIManager uiManager)
		{
			this.popupFactory = popupFactory;
			this.demoSettings = demoSettings;
			this.uiManager = uiManager;
		}

		public IPromise Execute()
		{
			// The popup text is translated on each Execute, so it follows the current language.
			var iconTextPopup = popupFactory.Create(demoSettings.SubmitDoodle, LocalizationManager.GetTranslation("demo_popup_submit"));
			uiManager.ShowWindow(iconTextPopup, true, false);
			// The promise resolves right after ShowWindow, without waiting for the popup to close.
			return PromiseUtil.Resolve();
		}

		public IList<ValidationResult> ValidationErrors { get; set; }
	}
}
