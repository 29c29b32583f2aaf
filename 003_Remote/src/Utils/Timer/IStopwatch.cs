/*
 * Contract for a timer measured in float seconds that can be started and stopped.
 */
namespace Utils.Timer
{
    public interface IStopwatch
    {
        float Time { get; }
        void Start();
        float Stop();
    }
}
