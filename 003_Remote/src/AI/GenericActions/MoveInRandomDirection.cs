/*
 * Picks a target offset from the NPC by a random whole number from -5 to 5 on x and y, then starts
 * a move there.
 */
using TenPN.DecisionFlex;
using UnityEngine;

namespace AI.GenericActions
{
	public class MoveInRandomDirection : MovementAction
	{
		public override void Perform(IContext context)
		{
			var target = new Vector3(
				              Mathf.RoundToInt(Random.Range(-5, 6)),
				              Mathf.RoundToInt(Random.Range(-5, 6)),
								0
	              ) + NPCModel.Position;

			PerformMove(target, int.MaxValue);
		}
	}
}
