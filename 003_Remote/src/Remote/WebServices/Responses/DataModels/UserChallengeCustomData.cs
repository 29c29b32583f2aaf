/*
 * Extra per-user challenge values: build points, time passed, word count (default -1) and a reset
 * flag. Equals compares all four.
 */
namespace Remote.WebServices.Responses.DataModels
{
	public class UserChallengeCustomData
	{
		public int? BuildPointCount;
		public int TimePassed;
		public int WordCount = -1;
		public bool ResetTime;

		public bool Equals(UserChallengeCustomData data)
		{
			return BuildPointCount == data.BuildPointCount &&
			       TimePassed == data.TimePassed &&
			       WordCount == data.WordCount && 
			       ResetTime == data.ResetTime;
		}
	}
}
