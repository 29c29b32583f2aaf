/*
 * Copies the world's name into this object's input field when it is enabled and writes the field's
 * text back to the world model when it is disabled, so edits are committed when the field is
 * hidden.
 */
using TMPro;
using UnityEngine;
using Worlds.Interfaces;
using Zenject;

namespace WorldEditing.UIElements.Subworld
{
    public class WorldNameInputField : MonoBehaviour
    {
        private IWorldModel worldModel;
        private TMP_InputField inputField;

        [Inject]
        private void Construct(IWorldModel worldModel)
        {
            this.worldModel = worldModel;
        }
        
        private TMP_InputField InputField
        {
            // Looks up the TMP_InputField on first use and caches it.
            get { return inputField ? inputField : inputField = GetComponent<TMP_InputField>(); }
        }

        private void OnEnable()
        {
            InputField.text = worldModel.Name;
            
            transform.GetChild(0).gameObject.SetActive(false);
            transform.GetChild(0).gameObject.SetActive(true);
        }

        private void OnDisable()
        {
            worldModel.Name = InputField.text;
        }
    }
}
