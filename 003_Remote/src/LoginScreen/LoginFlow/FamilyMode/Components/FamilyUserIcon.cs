/*
 * Shows one family user. Setting User writes the display name to the label and activates exactly
 * one of two images: the manager image for a parent, the student image otherwise.
 */
using Remote.Family;
using TMPro;
using UnityEngine;
using UnityEngine.Serialization;

namespace LoginScreen.LoginFlow.FamilyMode.Components
{
    public class FamilyUserIcon : MonoBehaviour
    {
        [SerializeField] private GameObject managerImage;
        [SerializeField] private GameObject studentImage;
        
        /// <summary>
        /// Keeps the label reference that scenes saved under the field's earlier serialized name.
        /// </summary>
        [FormerlySerializedAs("btnLabel")]
        [SerializeField] private TextMeshProUGUI iconLabel;

        private FamilyUserStub user;

        public FamilyUserStub User
        {
            set
            {
                user = value;
                iconLabel.text = user.DisplayName;

                if (user.IsParent)
                {
                    managerImage.SetActive(true);
                    studentImage.SetActive(false);
                }
                else
                {
                    managerImage.SetActive(false);
                    studentImage.SetActive(true);
                }
            }
        }
    }
}
