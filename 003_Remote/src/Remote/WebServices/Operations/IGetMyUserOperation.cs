/*
 * Parameterless web operation whose Send resolves with a UserEntity.
 */
using Remote.WebServices.Responses.DataModels;
using RSG;

namespace Remote.WebServices.Operations
{
	public interface IGetMyUserOperation
    {
        IPromise<UserEntity> Send();
    }
}
