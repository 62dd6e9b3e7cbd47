/*
 * Holds one key with any number of values; the indexer returns the type's default value instead of
 * throwing for an out-of-range index.
 */
using UnityEngine;
using System;

public struct Tuple<TKey, TValue> {
	public TKey Key { get; private set; }
	public TValue[] Values { get; private set; }

    public TValue this[int index] {
        get { return index < 0 || index >= Values.Length ? default(TValue) : Values[index]; }
    }

	public Tuple(TKey key, params TValue[] values) : this() {
		Key = key;
		Values = values;
    }
}
