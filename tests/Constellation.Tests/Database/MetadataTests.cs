/*
 * Starts a game session, waits for its static database to load, then checks that a MetadataManager
 * built on that DatabaseManager finds a decoration object by ID with its name and themes, and a
 * hat by ID.
 */
using System.Linq;
using Database;
using Database.Metadata;
using Xunit;

namespace Constellation.Tests.Database
{
    public class MetadataTests
    {
        [Fact]
        public void MetadataManagerReadsTheShippedStaticDatabase()
        {
            using var game = new GameSession();
            var databaseManager = game.Resolve<DatabaseManager>();
            var loaded = false;
            // Runs after the promise resolves. The callback only sets a flag, and Until runs
            // frames until that flag is set, so the metadata reads below happen after the load.
            databaseManager.StaticDatabase.GetComponent<LoadDatabase>().GetStaticDBFromRemote().Then(() => loaded = true);
            game.Until(() => loaded, "the static database");

            var metadata = new MetadataManager(databaseManager);

            // Single fails if zero or more than one decoration object has this ID.
            var house = metadata.GetMetadata<DecorationObjectMetadata>().Single(x => x.MetadataId == 1473413892);
            Assert.Equal("Maison", house.Name);
            Assert.NotEmpty(house.Themes);
            Assert.Equal(2116796212, metadata.GetMetadata<HatMetadata>(2116796212).MetadataId);
        }
    }
}
