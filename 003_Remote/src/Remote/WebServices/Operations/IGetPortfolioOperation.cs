using System.Collections.Generic;
using Remote.WebServices.Responses.MixedEntities;
using RSG;

namespace Remote.WebServices.Operations
{
	/// <summary>
	/// Obtains the list of Challenge Combos for a single Student.
	/// The student user ID is taken from the logged user.
	/// </summary>
	public interface IGetPortfolioOperation
	{
		/// <summary>
		/// All combos arrive together as one list in a single promise.
		/// </summary>
		IPromise<List<ChallengeCombo>> Send();
	}
}
