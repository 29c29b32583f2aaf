/*
 * Makes one DecisionFlex decision each time OnNewTurn is called.
 */
using TenPN.DecisionFlex;

namespace AI
{
	public class MakeDecisionOnNewTurn : DecisionTicker
	{
		public void OnNewTurn()
		{
			MakeDecision();
		}
	}
}
