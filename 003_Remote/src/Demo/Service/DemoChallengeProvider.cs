/*
 * Holds the currently selected challenge combo for demo play and raises change events when the
 * challenge or the user challenge inside it changes. A combo can be injected at construction;
 * otherwise the current combo stays null until it is assigned. Both update methods resolve at once
 * without fetching anything.
 */
using Database.Rules;
using Remote.WebServices.Responses.DataModels;
using Remote.WebServices.Responses.MixedEntities;
using RSG;
using Users.Interfaces;
using Utils;
using Zenject;

namespace Demo.Service
{
    public class DemoChallengeProvider : IChallengeProvider
    {
        private ChallengeCombo currentChallengeCombo;

        /// <summary>
        /// Assigning through the property runs the change checks, but no handler can be attached
        /// while the constructor runs, so no event fires here.
        /// </summary>
        public DemoChallengeProvider(IPlayer userChallengeCreator, ChallengeCombo.Factory challengeComboFactory, [Inject(Optional = true)] ChallengeCombo challengeCombo, [InjectOptional(Id = "editor_launch")] bool editorLaunched)
        {
            UserChallengeCreator = userChallengeCreator;
            if (challengeCombo is not null)
            {
                CurrentChallengeCombo = challengeCombo;
            }
        }

        /// <summary>
        /// Null until a combo has been set.
        /// </summary>
        public ChallengeEntity CurrentChallenge => CurrentChallengeCombo?.Challenge;

        public UserChallengeEntity CurrentUserChallenge => CurrentChallengeCombo?.UserChallenge;

        public ChallengeCombo CurrentChallengeCombo
        {
            get => currentChallengeCombo;
            // The value must not be null, because value.Challenge and value.UserChallenge are read
            // after the field has already been replaced.
            set
            {
                var previousChallengeCombo = currentChallengeCombo;
                currentChallengeCombo = value;

                // The challenge and the user challenge are checked separately, so a single
                // assignment can raise none, one or both events. For example, on the first
                // assignment the previous combo is null: the challenge event fires if the new
                // combo's Challenge is non-null, and it stays silent if that is also null.
                if (previousChallengeCombo?.Challenge != value.Challenge)
                {
                    ChallengeChangedEvent?.Invoke(this, new System.EventArgs());
                }

                if (previousChallengeCombo?.UserChallenge != value.UserChallenge)
                {
                    UserChallengeChangedEvent?.Invoke(this, System.EventArgs.Empty);
                }
            }
        }

        public IUser UserChallengeCreator { get; }
        public event System.EventHandler ChallengeChangedEvent;
        public event System.EventHandler UserChallengeChangedEvent;

        public IPromise UpdateChallenge()
        {
            return PromiseUtil.Resolve();
        }

        public IPromise UpdateUserChallenge()
        {
            return PromiseUtil.Resolve();
        }
    }
}
