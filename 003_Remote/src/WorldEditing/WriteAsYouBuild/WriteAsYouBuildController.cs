/*
 * Tracks the build point balance for the write-as-you-build mode. Text edits add or remove points
 * per word, and asset placement checks or spends from the shared WriteAsYouBuildModel. If the
 * current challenge's rules don't use the mode, the constructor hides the view and stops.
 * CanPlaceAsset, RemoveBp and SpendBp then return early, with CanPlaceAsset allowing any price.
 */
using UnityEngine;
using Database.Rules;
using Utils;
using Worlds.Interfaces;
using Zenject;

namespace WorldEditing.WriteAsYouBuild
{
    public class WriteAsYouBuildController
    {
        private readonly int bpPerWord;
        private readonly GainStarAnim.Factory gainStarFactory;
        private readonly bool isWriteAsYouBuild;
        private readonly LoseStarAnim.Factory loseStarFactory;
        private readonly WriteAsYouBuildModel model;
        private readonly IWorld world;

        [Inject]
        public WriteAsYouBuildController(IChallengeProvider challengeProvider, WriteAsYouBuildView view, IWorld world,
            WriteAsYouBuildModel model,
            GainStarAnim.Factory gainStarFactory, LoseStarAnim.Factory loseStarFactory)
        {
            // Disable ui if mode is not active
            isWriteAsYouBuild = challengeProvider.CurrentChallenge.Rules.UseWriteAsYouBuild;
            if (!isWriteAsYouBuild)
            {
                view.gameObject.SetActive(false);
                return;
            }

            // Example: write level 0 gives 1 point per word, and level 2 gives 3.
            bpPerWord = GetBpPerWord(challengeProvider.CurrentChallenge.Rules.WriteAsYouBuildLevel);

            this.loseStarFactory = loseStarFactory;
            this.gainStarFactory = gainStarFactory;
            this.world = world;
            this.model = model;

            // The user's saved count wins over the rules' initial count. Assigning it raises
            // BpChangeEvent, so the view starts counting up from 0.
            SetBpCount(challengeProvider.CurrentUserChallenge.Data.BuildPointCount ??
                       challengeProvider.CurrentChallenge.Rules.InitialBuildPointCount);
        }

        private int GetBpPerWord(int writeLevel)
        {
            return writeLevel + 1;
        }

        public bool CanPlaceAsset(int price)
        {
            if (!isWriteAsYouBuild) return true;
            return model.BpCount >= price;
        }

        private void SetBpCount(int newBpCount)
        {
            model.BpCount = newBpCount;
        }

        /// <summary>
        /// Points change by the word-count difference times bpPerWord, and a null old text counts
        /// as zero words. Example: going from 3 to 5 words with bpPerWord 2 adds 4 points and plays
        /// a gain animation, and going from 5 to 3 removes 4 with a lose animation. An unchanged
        /// count does nothing.
        /// </summary>
        public void TextChange(string oldText, string newText, WorldObject.IWorldObject worldObject)
        {
            var startWordCount = oldText == null ? 0 : StringUtils.WordCount(oldText);
            var endWordCount = StringUtils.WordCount(newText);
            var diffWordCount = endWordCount - startWordCount;

            if (diffWordCount == 0) return;

            var bpToChange = diffWordCount * bpPerWord;

            var spriteHeight = worldObject.SpriteHeight;
            // The animation's start height above the object is capped at 20.
            if (spriteHeight > 20f) spriteHeight = 20f;

            if (diffWordCount < 0)
            {
                // Turns the negative amount positive because both the lose animation and RemoveBp
                // take a positive count.
                bpToChange *= -1;
                loseStarFactory.Create(bpToChange, worldObject.Transform, new Vector2(0, spriteHeight));

                RemoveBp(bpToChange);
            }
            else if (diffWordCount > 0)
            {
                gainStarFactory.Create(bpToChange, worldObject.Transform, new Vector2(0, spriteHeight));
                AddBp(bpToChange);
            }
        }

        /// <summary>
        /// Adds to both the active subworld's BpValue and the balance, so a text edit is recorded
        /// in both places.
        /// </summary>
        private void AddBp(int toAdd)
        {
            if (!isWriteAsYouBuild) return;

            world.ActiveSubWorld.BpValue += toAdd;
            model.BpCount += toAdd;
        }

        /// <summary>
        /// By default this also lowers the active subworld's BpValue, unlike SpendBp. Pass false to
        /// change only the balance.
        /// </summary>
        public void RemoveBp(int toRemove, bool isAffectingSubworld = true)
        {
            if (!isWriteAsYouBuild) return;

            if (isAffectingSubworld)
                world.ActiveSubWorld.BpValue -= toRemove;

            model.BpCount -= toRemove;
        }

        /// <summary>
        /// Lowers only the balance and does not check CanPlaceAsset, so the balance can go below
        /// zero; the view shows that with its negative indicator.
        /// </summary>
        public void SpendBp(int toSpend)
        {
            if (!isWriteAsYouBuild) return;

            model.BpCount -= toSpend;
        }
    }
}
