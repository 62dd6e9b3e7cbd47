/*
 * Pairs a key with an array of values and a comparable Amount. Ordering compares Amount only, and
 * the constructor sets Amount to its default, so callers set it afterwards.
 */
using System;
using UnityEngine;

public struct ResourceTuple<K, A, V> : IComparable<ResourceTuple<K, A, V>> where A : IComparable<A>
{
    public ResourceTuple(K key, params V[] values) : this()
    {
        Key = key;
        Amount = default(A);
        Values = values;
    }

    public K Key { get; set; }

    public A Amount { get; set; }

    public V[] Values { get; set; }

    public V this[int i]
    {
        get
        {
            return Values[i];
        }
    }

    public int CompareTo(ResourceTuple<K, A, V> other)
    {
        return Amount.CompareTo(other.Amount);
    }
}
