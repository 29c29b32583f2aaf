using System;
using Utils.Timer;
using Zenject;
using Debug = UnityEngine.Debug;
using Random = UnityEngine.Random;

namespace AI
{
	/// <summary>
	/// Makes decisions repeatedly, each after a fresh random wait, until the object is destroyed.
	/// </summary>
	public class MakeDecisionWithinPeriod : TenPN.DecisionFlex.DecisionTicker
	{
		public float MaxTimeToWait;
		public float MinTimeToWait;
		private bool destroyed;
		private ITimer timer;

		/// <summary>
		/// Sets the required references.
		/// </summary>
		/// <param name="timer"></param>
		[Inject]
		public void Construct(ITimer timer)
		{
			this.timer = timer;
		}

		/// <summary>
		/// Perform 'ticks' to make decisions at random points in time (within specified parameters).
		/// </summary>
		public void Start()
		{
			DoWait();
		}

		private void DoWait()
		{
			// Float Random.Range includes both ends, so the wait falls between MinTimeToWait and
			// MaxTimeToWait.
			var waitTime = Random.Range(MinTimeToWait, MaxTimeToWait);

			// Finally restarts the wait whether the decision ran or threw, so one exception does
			// not end the loop; only the destroyed flag does.
			timer.WaitFor(waitTime)
				.Then(() =>
				{
					// Exceptions if you try to use disposed point References and this can be disposed, 
					// even after .Catch() or .Finally() methods. So we need this flag
					if (!destroyed) {
						MakeDecision();
					}
				})
				.Catch(Debug.LogException)
				.Finally(RestartWait);
		}

		/// <summary>
		/// Try to wait again
		/// </summary>
		private void RestartWait()
		{
			if (!destroyed) {
				DoWait();
			}
		}

		/// <summary>
		/// Set the flag, to ignore pending tasks
		/// </summary>
		public void OnDestroy()
		{
			destroyed = true;
		}
	}
}
