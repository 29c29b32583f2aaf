/*
 * World-object model for the player character; each instance starts with PrefabId set to -1.
 */
namespace WorldObject.Player
{
    public class PlayerCharacterModel : Base.WorldObjectModel
    {
        public PlayerCharacterModel()
        {
            PrefabId = -1;
        }
    }
}
