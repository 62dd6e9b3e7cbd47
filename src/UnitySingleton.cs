/*
 * Keeps the first object per component type of Key alive across scene loads and destroys later
 * copies at once in Awake, tracking types in a static list; quitting is forwarded to the tracking
 * singleton.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class UnitySingleton : MonoBehaviour {
	public MonoBehaviour Key;
	static List<Type> classes;

    public void Awake() {
		if (classes == null)
			classes = new List<Type>();

		Type type = Key.GetType();
		if (!classes.Contains(type)) {
			classes.Add(type);
			DontDestroyOnLoad(gameObject);
		} else {
			DestroyImmediate(gameObject);
		}
	}

	void OnApplicationQuit() {
		TrackingFlurry.Instance.OnApplicationQuit();
	}
}
