/*
 * The result a trigger produces: a bark, a new scene, a sub-world, or leaving play mode.
 */
namespace TriggerSystem
{
    public enum ResultType
    {
        BarkResult,
        LoadNewScene,
        LoadSubWorld,
        ExitPlayMode
    }
}
