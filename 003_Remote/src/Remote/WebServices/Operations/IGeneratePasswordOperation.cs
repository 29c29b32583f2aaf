/*
 * Web operation whose Send resolves with a PasswordEntity.
 */
using Remote.WebServices.Responses.DataModels;
using RSG;

namespace Remote.WebServices.Operations
{
	public interface IGeneratePasswordOperation
	{
		IPromise<PasswordEntity> Send();
	}
}
