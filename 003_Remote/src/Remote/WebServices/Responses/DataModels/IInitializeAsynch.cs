/*
 * For objects that finish initializing later and announce it through InitializedEvent.
 */
using System;

namespace Remote.WebServices.Responses.DataModels
{
	public interface IInitializeAsynch
	{
		event EventHandler InitializedEvent;
	}
}
