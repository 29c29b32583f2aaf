/*
 * Send takes no input and promises a HasValidLicenceEntity.
 */
using Remote.WebServices.Responses.DataModels;
using RSG;

namespace Remote.WebServices.Operations
{
	public interface IValidLicenceOperation
	{
		IPromise<HasValidLicenceEntity> Send();
	}
}
