/*
 * Each getter returns a fresh, default-constructed SubWorldData without filling in any content.
 */
using Database.Save;

namespace Demo.Service
{
    public class DemoSubworldContent
    {
        public SubWorldData GetNeedRevisionSubworld() => new SubWorldData();

        public SubWorldData GetHistoricalSubworld() => new SubWorldData();

        public SubWorldData GetBlankSubworld() => new SubWorldData();
    }
}
