/*
 * Implements IStopwatch over System.Diagnostics.Stopwatch and reports elapsed wall-clock time as
 * float seconds: Start zeroes and restarts it, and Stop freezes it and returns the total.
 */
using Utils.Timer;

namespace Utils.DevelopmentTools
{
    public class Stopwatch : IStopwatch
    {
        private readonly System.Diagnostics.Stopwatch stopwatch = new System.Diagnostics.Stopwatch();

        public float Time => (float) stopwatch.Elapsed.TotalSeconds;

        public void Start() => stopwatch.Restart();

        public float Stop()
        {
            stopwatch.Stop();
            return Time;
        }
    }
}
