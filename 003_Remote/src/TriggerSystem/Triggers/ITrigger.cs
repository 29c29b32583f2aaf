/*
 * An object that carries a result which can be set after it is created.
 */
using TriggerSystem.Results;

namespace TriggerSystem.Triggers
{
    public interface ITrigger
    {
        IResult Result { get; set; }
    }
}
