/*
 * Shows the name and 1-based position of the subworld selected in the shared SubWorldPanelModel,
 * and writes name edits back onto that model when the input field loses focus. Construct
 * subscribes to the model's selection, list-refresh and reorder events, then renders the current
 * selection at once. With no selection the panel is dimmed and takes no input. During a
 * required-delete phase the edit panel is swapped for a second panel until the model reports a
 * deletion or a cancel.
 */
using System;
using TMPro;
using UnityEngine;
using Worlds.Models;
using Zenject;

namespace WorldEditing.UIElements.Subworld
{
    public class SelectedSubWorldPanel : MonoBehaviour
    {
        [SerializeField]
        private GameObject cannotDuplicatePanel;

        [SerializeField]
        private CanvasGroup canvasGroup;

        [SerializeField]
        private GameObject editCurrentPanel;

        [SerializeField]
        private TMP_InputField nameInputField;

        [SerializeField]
        private TextMeshProUGUI subworldOrderField;

        private SubWorldPanelModel model;

        [Inject]
        private void Construct(SubWorldPanelModel model)
        {
            this.model = model;
            this.model.SelectedSubworldChangedEvent += OnSubworldChange;
            this.model.SubworldListRefreshEvent += OnReorderUpdates;
            this.model.ReorderCompletedEvent += OnReorderUpdates;
            this.model.RequireDeleteEvent += OnRequireDelete;

            // Name edits reach the model on deselect, not per keystroke, so the model sees one
            // change per editing session.
            nameInputField.onDeselect.AddListener(OnInputChange);
            ChangeSubWorld(model.SelectedSubWorld);
        }

        private void Start()
        {
            editCurrentPanel.SetActive(true);
            cannotDuplicatePanel.SetActive(false);
        }
        private void OnRequireDelete(object sender, EventArgs e)
        {
            editCurrentPanel.SetActive(false);
            cannotDuplicatePanel.SetActive(true);

            // These handlers are added per delete phase and removed together in
            // StopNeedDeleteSubworld, so whichever of deletion or cancel arrives first restores
            // the edit panel.
            model.SubWorldDeletedEvent += OnNeededDeleteSubworld;
            model.CancelRequireDeleteEvent += OnCancelRequireDelete;
        }
        private void OnCancelRequireDelete(object sender, EventArgs e)
        {
            StopNeedDeleteSubworld();
        }
        private void OnNeededDeleteSubworld(object sender, EventArgs e)
        {
            StopNeedDeleteSubworld();
        }
        private void StopNeedDeleteSubworld()
        {
            model.CancelRequireDeleteEvent -= OnCancelRequireDelete;
            model.SubWorldDeletedEvent -= OnNeededDeleteSubworld;
            editCurrentPanel.SetActive(true);
            cannotDuplicatePanel.SetActive(false);
        }

        private void OnReorderUpdates(object sender, EventArgs e)
        {
            if (model.SelectedSubWorld != null)
            {
                // OrderPosition is zero-based, so the first subworld in the chain (position 0) is
                // shown as "1".
                subworldOrderField.text = (model.SelectedSubWorld.OrderPosition + 1).ToString();
            }
        }
        private void OnInputChange(string newValue)
        {
            // Only the in-memory model changes here; the save happens later, when
            // UpdateSubworldIfNecessary finds the name differs from its snapshot.
            model.SelectedSubWorld.Name = newValue;
        }

        private void OnSubworldChange(object sender, EventArgs e)
        {
            ChangeSubWorld(model.SelectedSubWorld);
        }

        public void ChangeSubWorld(SubWorldModel subWorld)
        {
            // Null means nothing is selected, for example right after a delete clears the
            // selection; the panel then shows "?", drops to 40% alpha and disables input.
            if (subWorld == null)
            {
                subworldOrderField.text = "?";
                nameInputField.text = "";
                canvasGroup.alpha = .4f;
                canvasGroup.interactable = false;
                canvasGroup.blocksRaycasts = false;
                return;
            }
            
            canvasGroup.alpha = 1;
            canvasGroup.interactable = true;
            canvasGroup.blocksRaycasts = true;

            subworldOrderField.text = (subWorld.OrderPosition + 1).ToString();
            nameInputField.text = subWorld.Name;
        }
    }
}
