/*
 * Each frame, gives farther transforms a lower sorting order: the negated whole-unit distance to
 * the main camera.
 */
using UnityEngine;

public class DepthSort : MonoBehaviour
{
	public Transform[] Transforms;

	void Update()
	{
		foreach (Transform t in Transforms)
		{
			t.GetComponent<Renderer>().sortingOrder = -(int)Vector3.Distance(Camera.main.transform.position, t.position);
		}
	}
}
