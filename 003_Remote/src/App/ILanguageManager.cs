/*
 * Contract for the current language name and code, the available languages, a change event
 * carrying a string, and setting from a LanguageEntity.
 */
using System;
using System.Collections.Generic;
using Remote.WebServices.Responses.DataModels;

namespace App
{
	public interface ILanguageManager
	{
		string Language { get; set; }

		string LanguageCode { get; set; }

		IList<string> AvailableLanguages { get; }

		event EventHandler<string> LanguageChangeEvent;

		void SetLanguage(LanguageEntity userLanguage);
	}
}
