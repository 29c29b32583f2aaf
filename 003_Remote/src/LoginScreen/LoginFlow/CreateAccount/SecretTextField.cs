/*
 * Shows a text either in full or as one asterisk per character, redrawing the label whenever the
 * text or the Shown flag changes.
 */
using TMPro;
using UnityEngine;

namespace LoginScreen.LoginFlow.CreateAccount
{
    public class SecretTextField : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI text;

        private string secretText;
        private bool shown;

        public string SecretText
        {
            get => secretText;
            set
            {
                secretText = value;
                Refresh();
            }
        }

        public bool Shown
        {
            get => shown;
            set
            {
                shown = value;
                Refresh();
            }
        }

        private void Refresh()
        {
            // For example, "abc" shows as "***" while hidden. SecretText must be set before Shown,
            // because this line reads its Length.
            text.text = shown ? secretText : new string('*', secretText.Length);
        }
    }
}
