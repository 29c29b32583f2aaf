/*
 * Supplies world positions for an island's north-east and south-west passages and for the blockers
 * placed beside them. The layout is chosen by the current challenge's sub-world size.
 */
using UnityEngine;
using Zenject;
using Database.Rules;

namespace Worlds.Data
{
    public struct IslandConfiguration
    {
        public Vector3 PassagePositionNE;
        public Vector3 PassagePositionSW;
        public Vector3 BlockerPositionNE;
        public Vector3 BlockerPositionSW;

        public IslandConfiguration(Vector3 passagePositionNe, Vector3 passagePositionSw)
        {
            PassagePositionNE = passagePositionNe;
            PassagePositionSW = passagePositionSw;

            // Two-component Vector3 offsets have z 0, so blockers keep the passage depth. For
            // Small, the NE passage (24, 12.0001, -0.09) gives a blocker at (23, 11.0001, -0.09),
            // and the SW passage (-1, 12, -0.09) gives (0, 11, -0.09).
            BlockerPositionNE = passagePositionNe + new Vector3(-1, -1);
            BlockerPositionSW = passagePositionSw + new Vector3(1, -1);
        }
    }

    public class IslandConfigurationHelper
    {
        private readonly IChallengeProvider challengeProvider;

        [Inject]
        public IslandConfigurationHelper(IChallengeProvider challengeProvider)
        {
            this.challengeProvider = challengeProvider;
        }

        public IslandConfiguration GetIslandConfiguration()
        {
            switch (challengeProvider.CurrentChallenge.Rules.SubWorldSize)
            {
                case SubWorldSize.Small:
                    return new IslandConfiguration(
                        new Vector3(24, 12.0001f, -0.09f),
                        new Vector3(-1, 12, -0.09f)
                    );
                // Big, and any other size value such as NotSpecified, falls through to the larger
                // layout with passages at x 64 and x -1, height 15.
                case SubWorldSize.Big:
                default:
                    return new IslandConfiguration(
                        new Vector3(64, 15.0001f, -0.09f),
                        new Vector3(-1, 15, -0.09f)
                    );
            }
        }
    }
}
