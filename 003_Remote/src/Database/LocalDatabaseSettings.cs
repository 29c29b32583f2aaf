/*
 * ScriptableObject asset, created from the editor's asset menu, that holds the default NPC
 * decision asset.
 */
using TenPN.DecisionFlex;
using UnityEngine;

namespace Database
{
	[CreateAssetMenu(fileName = "LocalDatabaseSettings", menuName = "Jalnorex/Local Database Settings")]
	public class LocalDatabaseSettings : ScriptableObject
	{
		public DecisionFlex DefaultNpcAi;
	}
}
