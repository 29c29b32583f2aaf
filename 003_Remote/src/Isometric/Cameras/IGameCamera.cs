using RSG;
using UnityEngine;

namespace Isometric.Cameras
{
	public interface IGameCamera
	{
		/// <summary>
		/// Duration defaults to 0; the promise lets callers wait for the move to finish.
		/// </summary>
		IPromise MoveToObject(Transform targetTransform, float duration = 0);

		// Remove the targets from the camera settings.
		void RemoveTargets();
		
		// Move to the specified target directly
		void MoveToPosition(Vector3 targetPosition);
	}
}
