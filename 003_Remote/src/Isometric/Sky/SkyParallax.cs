/*
 * Moves each child of this object against the camera's offset from the centre of its numeric
 * boundaries. Each shift is divided by the child's starting z, so deeper layers move less.
 */
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine;

namespace Isometric.Sky
{
	public class SkyParallax : MonoBehaviour 
	{
		[SerializeField]
		private float speedMult = 1f;

		private int skyPartsQty;
		private Transform[] skyParts;
		private Vector3[] initialPositions;

		private Vector2 cameraBoundsCenter;
		private Vector3 cameraPosition;

		// Use this for initialization
		private void Start () 
		{
			skyPartsQty = transform.childCount;
			initialPositions = new Vector3[skyPartsQty];
			skyParts = new Transform[skyPartsQty];

			// Infinity can't equal a real camera position, so the first Update always places the
			// parts.
			cameraPosition = Vector3.positiveInfinity;

			for (int i = 0; i < skyPartsQty; i++)
			{
				skyParts[i] = transform.GetChild(i);
				initialPositions[i] = skyParts[i].localPosition;
			}
			
			var cameraBounds = Camera.main.gameObject.GetComponent<ProCamera2DNumericBoundaries>();
			// The centre is read only once, so boundary changes made after this Start don't move
			// it.
			cameraBoundsCenter = new Vector2((cameraBounds.RightBoundary + cameraBounds.LeftBoundary) / 2, (cameraBounds.TopBoundary + cameraBounds.BottomBoundary) / 2);
		}
		
		// Update is called once per frame
		private void Update () 
		{
			if (Camera.main.transform.position == cameraPosition) return;
			
			cameraPosition = Camera.main.transform.position;
                
			var posOffset = (Vector2) Camera.main.gameObject.transform.localPosition - cameraBoundsCenter;

			for(int i = 0; i < skyPartsQty; ++i)
			{
				// A z of 0 counts as 1. Example: offset (10, 4), speedMult 1 and z 5 give a shift
				// of (2, 0.8), which is subtracted from the start position while z keeps its
				// starting value.
				var auxPos = posOffset*(speedMult/(initialPositions[i].z == 0f? 1f : initialPositions[i].z));
				skyParts[i].localPosition = initialPositions[i] - (Vector3)auxPos;
			}
		}
	}
}
