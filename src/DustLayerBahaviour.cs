/*
 * Spins the first three children, where present, about their local z axis, each at its own speed
 * from -1 to 1 times 8 degrees per second; further children are left alone.
 */
using UnityEngine;

public class DustLayerBahaviour : MonoBehaviour
{
	[Range(-1, 1)]
	public float FirstLayerRotationSpeed;

	[Range(-1, 1)]
	public float SecondLayerRotationSpeed;

	[Range(-1, 1)]
	public float ThirdLayerRotationSpeed;

	void Start()
	{

	}

	void Update()
	{
		if(transform.childCount >= 1)
		{
			transform.GetChild(0).Rotate(0, 0, Time.deltaTime * FirstLayerRotationSpeed * 8);
		}
		if (transform.childCount >= 2)
		{
			transform.GetChild(1).Rotate(0, 0, Time.deltaTime * SecondLayerRotationSpeed * 8);
		}
		if (transform.childCount >= 3)
		{
			transform.GetChild(2).Rotate(0, 0, Time.deltaTime * ThirdLayerRotationSpeed * 8);
		}
	}
}
