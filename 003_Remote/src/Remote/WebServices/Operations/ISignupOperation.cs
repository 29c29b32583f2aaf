/*
 * Call SetRequestBody with the account fields first; Send then promises a user entity.
 */
using Remote.WebServices.Responses.DataModels;
using RSG;

namespace Remote.WebServices.Operations
{
	public interface ISignupOperation
	{
		void SetRequestBody(string username, string password, string displayName, int classroom);

		IPromise<UserEntity> Send();
	}
}
