using UnityEngine;

namespace Animation
{
	/// <summary>
	/// Rolls the parameter again every time the state is entered.
	/// </summary>
	public class StateMachineRandomiser : StateMachineBehaviour
	{
		[SerializeField, Tooltip("Max random value so it can be used in animator")]
		private int maxParameterValue;
		[SerializeField, Tooltip("Name of the int parameter used in animator")]
		private string parameterName;

		/// <summary>
		/// Takes the defined animator parameter and sets a random int value.
		/// </summary>
		/// <param name="animator">Character animator.</param>
		/// <param name="stateInfo">State info.</param>
		/// <param name="layerIndex">Layer index.</param>
		public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			// Integer Random.Range excludes its max, so the +1 makes maxParameterValue reachable:
			// 3 gives 0 to 3.
			animator.SetInteger(parameterName, Random.Range(0, maxParameterValue + 1));
		}
	}
}
