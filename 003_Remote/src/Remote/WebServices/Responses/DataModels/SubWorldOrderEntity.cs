/*
 * A plain serializable record of a sub-world's id, initial flag and connected sub-world ids.
 */
using System.Collections.Generic;

namespace Remote.WebServices.Responses.DataModels
{
	[System.Serializable]
	public class SubWorldOrderEntity
	{
		public List<int> connectedSubWorlds;
		public int id;
		public bool isInitial;
	}
}
