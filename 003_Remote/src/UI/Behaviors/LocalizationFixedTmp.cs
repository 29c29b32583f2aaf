using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Utils;

// Thanks to https://forum.unity.com/threads/irregular-text-artifacts-when-using-textmesh-pro-why-and-how-to-fix-it.556193/
// It fixes the issue when the localized value is split at the \' apostrophes
namespace UI.Behaviors
{
	public class LocalizationFixedTmp : TextMeshProUGUI
	{

		public override string text
		{
			set
			{
				// Remove the carriage return
				value = StringUtils.RemoveCarriageReturn( value );
				// Strips one leading and one trailing double quote, so "\"Hi\"" becomes Hi. The
				// emptiness test is repeated, so a lone quote ends up as an empty string.
				if ( !string.IsNullOrEmpty( value ) && value.Substring( 0, 1 ) == "\"" ) value = value.Substring( 1 );
				if ( !string.IsNullOrEmpty( value ) && value.Substring( value.Length - 1, 1 ) == "\"" ) value = value.Substring( 0, value.Length - 1 );

				base.text = value;
			}
		}
	}
}
