/*
 * Sets the sibling Image to black at alpha 120 of 255 in Start.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UI.Behaviors
{
	public class HalfOpacityImage : MonoBehaviour {

		// Use this for initialization
		public void Start () {
			GetComponent<Image>().color = new Color32(0, 0, 0, 120);
	    }
		
		
	}
}
