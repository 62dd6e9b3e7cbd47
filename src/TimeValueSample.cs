/*
 * Pairs a value with the time step it was measured over, read-only after construction.
 */
using UnityEngine;

public struct TimeValueSample {
	public float DeltaTime { get; private set; }
	public float Value { get; private set; }

	public TimeValueSample(float deltaTime, float value) : this() {
		DeltaTime = deltaTime;
		Value = value;
    }
}
