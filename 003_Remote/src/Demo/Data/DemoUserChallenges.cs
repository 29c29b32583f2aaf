/*
 * Builds the demo student's three user challenges, each linking a demo challenge to a demo world.
 * One needs revision and carries a translated teacher comment, one is in progress and one is new
 * on the blank world. The list and its entities are rebuilt on every read of All. Translations and
 * world names therefore match the current language at that moment, and changes made to returned
 * entities are not kept.
 */
using System;
using System.Collections.Generic;
using Constants;
using I2.Loc;
using Remote.WebServices.Responses.DataModels;

namespace Demo.Data
{
	public class DemoUserChallenges
	{
		private readonly DemoChallenges demoChallenges;
		private readonly DemoWorlds demoWorlds;

		public DemoUserChallenges(DemoChallenges demoChallenges, DemoWorlds demoWorlds)
		{
			this.demoChallenges = demoChallenges;
			this.demoWorlds = demoWorlds;
		}

		public List<UserChallengeEntity> All
		{
			get
			{
				// Unlike the other two, the blank challenge leaves WorldName unset.
				var blankUserChallenge = new UserChallengeEntity
				{
					ID = 3,
					ChallengeID = demoChallenges.BlankChallengeForYoungerStudents.ID,
					Comments = new List<CommentEntity>(),
					Data = new UserChallengeCustomData(),
					StudentID = 1,
					UserChallengeState = UserChallengeStates.NEW,
					WorldID = demoWorlds.BlankWorld.ID
				};

				var needReworkUserChallenge = new UserChallengeEntity
				{
					ID = 1,
					ChallengeID = demoChallenges.NeedReworkChallengeForOlderStudents.ID,
					Comments = new List<CommentEntity>
					{
						new CommentEntity
						{
							// The comment is translated when All is read, not when the object is
							// constructed.
							Comment = LocalizationManager.GetTranslation("demo_teacher_comment"),
							Date = new DateTime(2019, 06, 18, 13, 34, 00)
						}
					},
					Data = new UserChallengeCustomData(),
					StudentID = 1,
					UserChallengeState = UserChallengeStates.NEED_REVISION,
					WorldID = demoWorlds.NeedReworkWorld.ID,
					WorldName = demoWorlds.NeedReworkWorld.Name
				};

				var historyUserChallenge = new UserChallengeEntity
				{
					ID = 2,
					ChallengeID = demoChallenges.InProgressHistoricalChallenge.ID,
					Comments = new List<CommentEntity>(),
					Data = new UserChallengeCustomData(),
					StudentID = 1,
					UserChallengeState = UserChallengeStates.IN_PROGRESS,
					WorldID = demoWorlds.HistoricalWorld.ID,
					WorldName = demoWorlds.HistoricalWorld.Name
				};

				// Order is need-rework, historical, blank, which gives IDs 1, 2, 3 rather than the
				// order of creation above.
				return new List<UserChallengeEntity>
				{
					needReworkUserChallenge,
					historyUserChallenge,
					blankUserChallenge
				};
			}
		}
	}
}
