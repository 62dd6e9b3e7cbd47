/*
 * Spins the object about its local up axis at 8 degrees per second.
 */
using UnityEngine;

public class SpaceStationRotator : MonoBehaviour {
	void Update () {
		transform.Rotate(Vector3.up, Time.deltaTime * 8.0f);
	}
}
