/*
 * Set UserEntity before Send, which promises a user entity.
 */
using Remote.WebServices.Responses.DataModels;
using RSG;

namespace Remote.WebServices.Operations
{
	public interface IUpdateMyUserOperation
	{
		UserEntity UserEntity { get; set; }

		IPromise<UserEntity> Send();
	}
}
