/*
 * Button on a subworld card that starts reorder mode for its SelectSubWorldBtn through the panel
 * model. It is shown only when the panel lists more than one subworld. Visibility is checked in
 * Start and again on every SubworldListRefreshEvent. Because the subscription is removed only in
 * OnDestroy, a button hidden by its own check still gets refresh events and can become active
 * again.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using Zenject;

namespace WorldEditing.UIElements.Subworld
{
    public class ReorderSubworldBtn : MonoBehaviour, IPointerClickHandler
    {
        /// <summary>
        /// The card that InitReorder receives; SelectSubWorldBtn compares it against itself to
        /// decide which card enters reorder mode.
        /// </summary>
        public SelectSubWorldBtn SubWorldButton;

        private SubWorldPanelModel panelModel;

        [Inject]
        private void Construct(SubWorldPanelModel panelModel)
        {
            this.panelModel = panelModel;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            panelModel.InitReorder(SubWorldButton);
        }
        
        private void Start()
        {
            panelModel.SubworldListRefreshEvent += OnSubworldListRefresh;
            
            ActivateOrNot();
        }

        private void OnDestroy()
        {
            panelModel.SubworldListRefreshEvent -= OnSubworldListRefresh;
        }

        private void OnSubworldListRefresh(object sender, EventArgs e)
        {
            ActivateOrNot();
        }

        /// <summary>
        /// With zero or one subworld there is nothing to reorder, e.g. Count 1 hides the button and
        /// Count 2 shows it.
        /// </summary>
        private void ActivateOrNot()
        {
            // Activate or desactivate reorder btn
            if (panelModel.SubWorldList.Count <= 1)
                gameObject.SetActive(false);
            else
                gameObject.SetActive(true);
        }
    }
}
