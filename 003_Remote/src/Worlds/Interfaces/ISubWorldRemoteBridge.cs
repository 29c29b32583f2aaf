/*
 * Declares remote loading and saving of subworld content as promises, each with an optional
 * forcing flag.
 */
using RSG;

namespace Worlds.Interfaces
{
    public interface ISubWorldRemoteBridge
    {
        IPromise LoadContent(bool forceLoad = false);
        IPromise Save(bool forceConnects = false);
    }
}
