/*
 * Serializable value that pairs a line blocker type with its hit points.
 */
using UnityEngine;

[System.Serializable]
public struct LineBlockerDataContainer {
	public LineBlockerDataContainer (ELineBlockerType lineBlockerType, int hp)
		: this() {
		LineBlockerType = lineBlockerType;
		HP = hp;
	}

	public ELineBlockerType LineBlockerType {
		get;
		set;
	}

	public int HP {
		get;
		set;
	}
}
