/*
 * Adds an edit interaction to the object once its model holds at least one bark result. On later
 * model changes it asks that interaction to refresh its bubble style instead of adding another.
 * Initialize subscribes and then runs the check once for records that already exist; Dispose
 * unsubscribes.
 */
using System;
using System.Linq;
using WorldEditing;
using WorldEditing.Interactions;
using Zenject;

namespace TriggerSystem
{
    public class TriggerView : IInitializable, IDisposable
    {
        private readonly EditHasTriggerInteraction.Factory interactionFactory;
        private readonly TriggerModel model;
        private readonly ObjectController objectController;
        private EditHasTriggerInteraction interaction;

        public TriggerView(TriggerModel model, EditHasTriggerInteraction.Factory interactionFactory,
            ObjectController objectController)
        {
            this.model = model;
            this.interactionFactory = interactionFactory;
            this.objectController = objectController;
        }

        public void Initialize()
        {
            model.ChangedEvent += OnChanged;
            OnChanged(this, EventArgs.Empty);
        }

        public void Dispose() => model.ChangedEvent -= OnChanged;

        private void OnChanged(object sender, EventArgs e)
        {
            // Without a bark record nothing happens; removing every bark later does not remove an
            // interaction that was already added.
            if (model.TriggerResultData.All(x => x.ResultType != ResultType.BarkResult)) return;
            if (interaction != null)
            {
                interaction.RefreshBubbleStyle();
                return;
            }
            interaction = interactionFactory.Create();
            objectController.AddInteraction(interaction);
        }
    }
}
