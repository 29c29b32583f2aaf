using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using Worlds.Data;

namespace Database.Rules
{
    public class ChallengeRules 
    {
        /// <summary>
        /// Defaults: no reward, grade 0, no time, word or subworld limits, subworlds allowed, 10
        /// initial build points and big subworlds.
        /// </summary>
        public ChallengeRules()
        {
            Reward = 0;
            KidFriendlyLevel = 3;
            Grade = 0;

            TimeLimit = -1;

            WriteAsYouBuildLevel = 4;
            UseWriteAsYouBuild = false;

            MinWordCount = -1;
            MaxWordCount = -1;

            MinIntroWordCount = -1;
            MaxIntroWordCount = -1;
            MandatoryIntro = false;

            MandatoryConclusion = false;
            MinConclusionWordCount = -1;
            MaxConclusionWordCount = -1;

            SubWorldsAllowed = true;
            MinSubWorlds = -1;
            MaxSubWorlds = -1;

            LimitedConstruction = false;
            InitialBuildPointCount = 10;

            SubWorldSize = SubWorldSize.Big;

            IntroMode = false;
        }

        /// <summary>
        /// Number of buildites awarded by this challenge.
        /// </summary>
        public int Reward { get; set; }

        /// <summary>
        /// Playing with subworlds through a challenge 
        /// </summary>
        public SubWorldSize SubWorldSize { get; set; }

        /// <summary>
        /// True once at least one theme ID has been added to Themes.
        /// </summary>
        public bool IsThemesSet => Themes.Count > 0;

        public int KidFriendlyLevel { get; set; }

        public bool IntroMode { get; set; }

        /// <summary>
        /// Field-by-field comparison. KidFriendlyLevel, SubWorldSize, IntroMode, Themes, Chapters
        /// and ChapterRules are not compared, so rules differing only in those count as equal. A
        /// null argument throws.
        /// </summary>
        public bool Equals(ChallengeRules rules)
        {
            return  Reward == rules.Reward &&
                    Grade == rules.Grade &&
                    IsGraded == rules.IsGraded &&
                    BasedOn == rules.BasedOn &&
                    Mathf.Approximately(TimeLimit, rules.TimeLimit) &&
                    Timed == rules.Timed &&
                    AutoRenew == rules.AutoRenew &&
                    WriteAsYouBuildLevel == rules.WriteAsYouBuildLevel &&
                    UseWriteAsYouBuild == rules.UseWriteAsYouBuild &&
                    InitialBuildPointCount == rules.InitialBuildPointCount &&
                    MinWordCount == rules.MinWordCount &&
                    MaxWordCount == rules.MaxWordCount &&
                    MinIntroWordCount == rules.MinIntroWordCount &&
                    MaxIntroWordCount == rules.MaxIntroWordCount &&
                    MandatoryIntro == rules.MandatoryIntro &&
                    MinConclusionWordCount == rules.MinConclusionWordCount &&
                    MaxConclusionWordCount == rules.MaxConclusionWordCount &&
                    MandatoryConclusion == rules.MandatoryConclusion &&
                    SubWorldsAllowed == rules.SubWorldsAllowed &&
                    MinSubWorlds == rules.MinSubWorlds &&
                    MaxSubWorlds == rules.MaxSubWorlds &&
                    LimitedConstruction == rules.LimitedConstruction;
        }

        /// <summary>
        /// The challenge's grade.
        /// </summary>
        public int Grade { get; set; }
        public bool IsGraded { get; set; }
        public int BasedOn { get; set; }

        /// <summary>
        /// If TimeLimit is set to a negative value then it will not be applicable to the challenge.
        /// </summary>
        public float TimeLimit { get; set; }

        /// <summary>
        /// Flag indicating whether the challenge is a timed challenge.
        /// </summary>
        public bool Timed { get; set; }

        /// <summary>
        /// Used to indicate if and to what level a writing prompt should be seeded into a subworld when building.
        /// </summary>
        public int WriteAsYouBuildLevel { get; set; }

        /// <summary>
        /// Indicated if a subworld with prompt in it should be created when it is instantiated
        /// </summary>
        public bool UseWriteAsYouBuild { get; set; }

        /// <summary>
        /// Provides the student to build extra subworlds to further aid with the writing task.
        /// </summary>
        public int InitialBuildPointCount { get; set; }

        /// <summary>
        /// If MinWordCount or MaxWordCount is set to a negative value they they will not be applicable to the challenge.
        /// </summary>
        public int MinWordCount { get; set; }
        public int MaxWordCount { get; set; }
        
        /// <summary>
        /// True when either bound is 0 or more. A bound of 0 counts as set here, while MinimumWords
        /// and MaximumWords skip a bound of 0.
        /// </summary>
        public bool UseWordCount => MinWordCount >= 0 || MaxWordCount >= 0;

        /// <summary>
        /// If MinIntroWordCount or MaxIntroWordCount is set to a negative value they they will not be applicable to the challenge.
        /// They will only be taken into account if MandatoryIntro is true.
        /// </summary>
        public int MinIntroWordCount { get; set; }
        public int MaxIntroWordCount { get; set; }
        public bool MandatoryIntro { get; set; }

        /// <summary>
        /// If MinConclusionWordCount or MaxConclusionWordCount is set to a negative value they they will not be applicable to the challenge.
        /// They will only be taken into account if MandatoryConclusion is true.
        /// </summary>
        public bool MandatoryConclusion { get; set; }
        public int MinConclusionWordCount { get; set; }
        public int MaxConclusionWordCount { get; set; }

        /// <summary>
        /// If set to false subworlds will not be allowed while completing the challenge.
        /// </summary>
        public bool SubWorldsAllowed { get; set; }

        /// <summary>
        /// If MinSubWorlds or MaxSubWorlds is set to a negative value they they will not be applicable to the challenge.
        /// </summary>
        public int MinSubWorlds { get; set; }
        public int MaxSubWorlds { get; set; }

        /// <summary>
        /// The list reference cannot be replaced; themes are added or removed in place.
        /// </summary>
        [SerializeField] public readonly List<int> Themes = new List<int>();

        [SerializeField] public List<string> Chapters = new List<string>();

        /// <summary>
        /// If this is set, then all subworlds created must be limited
        /// </summary>
        public bool LimitedConstruction { get; set; }
        
        public AutoRenew AutoRenew;

        /// <summary>
        /// No initializer, so this stays null unless assigned or deserialized.
        /// </summary>
        [JsonProperty("ChapterRules")]
        public List<ChapterRules> ChapterRules { get; set; }
    }
}
