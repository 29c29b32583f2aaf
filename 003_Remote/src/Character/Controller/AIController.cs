/*
 * Links an NPC model's AI flag to an optional DecisionFlex object. On construction and on every
 * `AIChangedEvent`, `UpdateAI` activates or deactivates that object to match the model.
 * `AIEnabled` and the event forward straight to the model, so this class keeps no state of its
 * own. `Dispose` removes the only handler it added.
 */
using System;
using UnityEngine;
using WorldObject.NPCObject;
using AI;
using TenPN.DecisionFlex;

namespace Character.Controller
{
    public class AIController : AI.IAiController
    {
        private readonly NPCObjectModel model;
        private readonly Transform transform;
        private readonly DecisionFlex ai;

        public AIController(NPCObjectModel model, GameObject gameObject, DecisionFlex ai = null)
        {
            this.model = model;
            this.ai = ai;
            this.transform = gameObject.transform;
            // This runs before the subscription, so the DecisionFlex object already matches the
            // model's current flag.
            UpdateAI();

            this.model.AIChangedEvent += OnAIChangedEvent;
        }

        public bool AIEnabled
        {
            get { return model.AIEnabled; }
            set { model.AIEnabled = value; }
        }

        public event EventHandler AIChangedEvent
        {
            // Handlers go onto the model's own event, so they stay attached there until removed
            // through this accessor.
            add { model.AIChangedEvent += value; }
            remove { model.AIChangedEvent -= value; }
        }

        public void Dispose()
        {
            model.AIChangedEvent -= OnAIChangedEvent;
        }

        void OnAIChangedEvent(object sender, EventArgs e)
        {
            UpdateAI();
        }

        void UpdateAI()
        {
            // With no DecisionFlex given, this method does nothing on any call.
            if (ai == null)
            {
                return;
            }

            // Reparenting under the character happens only when AI is on. When AI is off, the
            // object keeps its parent and is only deactivated.
            if (model.AIEnabled)
            {
                ai.transform.SetParent(transform);
            }

            ai.gameObject.SetActive(model.AIEnabled);
        }
    }
}
