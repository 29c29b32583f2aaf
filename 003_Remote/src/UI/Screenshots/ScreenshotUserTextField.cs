/*
 * Copies the note typed into a TMP input field into the shared ScreenshotModel, flattened to one
 * line; the field starts empty.
 */
using TMPro;
using Zenject;

namespace UI.Screenshots
{
    public class ScreenshotUserTextField : UnityEngine.MonoBehaviour
    {
        public TMP_InputField TextField;

        private ScreenshotModel model;

        [Inject]
        public void Construct(ScreenshotModel model)
        {
            TextField.text = "";
            TextField.onValueChanged.AddListener(a => OnValueChanged());
            this.model = model;
        }

        private void OnValueChanged()
        {
            // "a\r\nb" becomes "a  b" and then "a b"; a single Replace pass turns three spaces
            // into two.
            var text = TextField.text.Replace("\r", " ").Replace("\n", " ").Replace("  ", " ");
            TextField.text = text;
            model.UserNoteText = text;
        }
    }
}
