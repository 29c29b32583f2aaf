/*
 * Moves the editor through a passage. It clears the selected object right away, then asks the
 * world to switch to the sub-world the passage connects to and returns that switch's promise.
 * Deselection therefore stands even if the switch later fails.
 */
using Commands.PromiseCommands.Interfaces;
using RSG;
using WorldEditing.Models;
using WorldObject.Passage;
using Worlds.Interfaces;
using Zenject;

namespace WorldEditing.Commands.ObjectControls
{
    public class GoToSubworldObjectCommand : IPromiseCommand
    {
        private readonly IPassage passage;
        private readonly WEStateModel stateModel;
        private readonly IWorld world;

        public GoToSubworldObjectCommand(IPassage passage, WEStateModel stateModel, IWorld world)
        {
            this.passage = passage;
            this.stateModel = stateModel;
            this.world = world;
        }

        public IPromise Execute()
        {
            stateModel.SelectedObject = null;
            return world.SwitchSubWorld(passage.Connection);
        }

        public class Factory : PlaceholderFactory<IPassage, GoToSubworldObjectCommand>
        {
        }
    }
}
