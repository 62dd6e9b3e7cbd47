/*
 * On each tap, casts a ray from the main camera through the touch point and opens the galaxy map
 * when the hit object has a GalaxyJumper.
 */
using UnityEngine;

public class GalaxyJumper : MonoBehaviour {

	// Update is called once per frame
	void Update () {
		if (InputHandler.Tapped) {
			Ray ray = Camera.main.ScreenPointToRay (InputHandler.LastTouchPosition);
			RaycastHit hit;
			if (Physics.Raycast (ray, out hit)) {
				if(hit.collider.gameObject.GetComponent<GalaxyJumper>() != null){
	                GameManager.Instance.GoToGalaxyMap();
				}
			}
		}
	}
}
