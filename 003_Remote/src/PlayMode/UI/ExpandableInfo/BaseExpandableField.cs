/*
 * Write-only setters for a UI field. TextContent sets the label, Expanded shows or hides only the
 * text object, and IsEnable toggles the whole field.
 */
using TMPro;
using UnityEngine;

namespace PlayMode.UI.ExpandableInfo 
{
    public abstract class BaseExpandableField : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI textField;

        public string TextContent
        {
            set => textField.text = value;
        }

        public bool Expanded
        {
            set => textField.gameObject.SetActive(value);
        }

        public bool IsEnable
        {
            set => gameObject.SetActive(value);
        }
    }
}
