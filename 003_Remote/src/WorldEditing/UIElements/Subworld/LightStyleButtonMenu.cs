/*
 * Button menu that keeps the light-style buttons in step with the subworld selected in the panel
 * model and writes the user's choice back to that subworld. Construct subscribes to selection
 * changes. Start selects the button for the current subworld. When nothing is selected, all
 * buttons are deselected. NotifyChanges writes the chosen style onto the selected subworld.
 */
using System;
using UI.UIElements.ButtonMenu;
using UnityEngine;
using Worlds.Data;
using Zenject;

namespace WorldEditing.UIElements.Subworld
{
    public class LightStyleButtonMenu : ButtonMenu<LightStyle>
    {
        private SubWorldPanelModel model;

        [Inject]
        private void Construct(SubWorldPanelModel model)
        {
            this.model = model;
            // Subscribed at injection time, so selection changes are handled even before Start
            // runs.
            model.SelectedSubworldChangedEvent += OnSelectedSubworldChanged;
        }

        private void Start()
        {
            if (model.SelectedSubWorld != null)
                SelectBtnWithValue(model.SelectedSubWorld.LightStyle, false);
        }

        private void OnSelectedSubworldChanged(object sender, EventArgs e)
        {
            if (model.SelectedSubWorld == null)
            {
                DeselectAll();
            }
            else
            {
                SelectBtnWithValue(model.SelectedSubWorld.LightStyle, false);
            }
        }

        protected override void NotifyChanges(LightStyle value)
        {
            // Assumes a subworld is selected when the user picks a style; the value is written
            // straight onto the model.
            model.SelectedSubWorld.LightStyle = value;
        }
    }
}
