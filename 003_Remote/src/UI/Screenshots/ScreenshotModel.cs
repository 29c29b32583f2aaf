/*
 * Holds the shared choices of what the screenshot overlay shows, plus the user's note, and reads
 * the displayed names from the world and challenge. Every setter ignores a repeated value and
 * raises its own event only on a real change, which ScreenshotCanvas listens to; the toggle
 * components, the note field and TakeScreenshotManager write the values.
 */
using System;
using Database.Rules;
using Worlds.Interfaces;

namespace UI.Screenshots
{
    public class ScreenshotModel
    {
        private readonly IChallengeProvider challenge;
        private readonly IWorld world;
        private bool showChallengeName;
        private bool showCharacter;
        private bool showSubworldName;
        private bool showUserName;
        private bool showWorldName;
        private string userNoteText;

        /// <summary>
        /// Defaults: subworld name only when the rules allow subworlds, challenge and world names
        /// only when non-empty, character and user name on. No handler can be attached yet, so
        /// these sets raise nothing.
        /// </summary>
        public ScreenshotModel(IWorld world, IChallengeProvider challenge)
        {
            this.world = world;
            this.challenge = challenge;

            // Comparing to true turns a missing challenge, rules or flag into false.
            ShowSubworldName = challenge.CurrentChallenge?.Rules?.SubWorldsAllowed == true;
            ShowChallengeName = !string.IsNullOrEmpty(challenge.CurrentChallenge?.Name);
            ShowCharacter = true;
            ShowUserName = true;
            ShowWorldName = !string.IsNullOrEmpty(world.Name);
        }

        public bool ShowSubworldName
        {
            // The stored flag is gated by the rules on each read: stored true with subworlds not
            // allowed reads false. The setter compares with the raw field, not with this getter.
            get { return challenge.CurrentChallenge?.Rules?.SubWorldsAllowed == true && showSubworldName; }
            set
            {
                if (showSubworldName == value)
                {
                    return;
                }

                showSubworldName = value;
                SubworldNameEvent?.Invoke(this, value);
            }
        }


        public bool ShowWorldName
        {
            get { return showWorldName; }
            set
            {
                if (showWorldName == value)
                {
                    return;
                }

                showWorldName = value;
                WorldNameEvent?.Invoke(this, value);
            }
        }

        public bool ShowChallengeName
        {
            get { return showChallengeName; }
            set
            {
                if (showChallengeName == value)
                {
                    return;
                }

                showChallengeName = value;
                ChallengeNameEvent?.Invoke(this, value);
            }
        }

        public bool ShowCharacter
        {
            get { return showCharacter; }
            set
            {
                if (showCharacter == value)
                {
                    return;
                }

                showCharacter = value;
                ShowCharacterEvent?.Invoke(this, value);
            }
        }

        public bool ShowUserName
        {
            get { return showUserName; }
            set
            {
                if (showUserName == value)
                {
                    return;
                }

                showUserName = value;
                UserNameEvent?.Invoke(this, value);
            }
        }

        public string UserNoteText
        {
            get { return userNoteText; }
            set
            {
                // String equality is by value, so null then "" still counts as a change and raises
                // the event.
                if (userNoteText == value)
                {
                    return;
                }

                userNoteText = value;
                UserNoteTextEvent?.Invoke(this, value);
            }
        }

        public string WorldName
        {
            // Null-conditional, so a missing world or subworld yields null rather than throwing.
            get { return world?.Name; }
        }

        public string SubworldName
        {
            get { return world?.ActiveSubWorld?.Name; }
        }

        public string ChallengeName
        {
            get { return challenge?.CurrentChallenge?.Name; }
        }

        /// <summary>
        /// Unlike the other names, this reads challenge and its creator with no null checks.
        /// </summary>
        public string PlayerName
        {
            get { return challenge.UserChallengeCreator.DisplayName; }
        }

        /// <summary>
        /// Each event passes the model as sender and the new value.
        /// </summary>
        public event EventHandler<bool> SubworldNameEvent;
        public event EventHandler<bool> WorldNameEvent;
        public event EventHandler<bool> ChallengeNameEvent;
        public event EventHandler<bool> ShowCharacterEvent;
        public event EventHandler<bool> UserNameEvent;
        public event EventHandler<string> UserNoteTextEvent;
    }
}
