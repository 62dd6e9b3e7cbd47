/*
 * A map in which each value carries two keys of different types, stored in a list and searched
 * linearly. Add accepts duplicate keys, and every lookup uses the first matching entry. The
 * indexers, GetKey and ContainsKey are overloaded by key type, so a call cannot be resolved when
 * K1 and K2 are the same type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class DualKeyDictionary< K1, K2, V> : IEnumerable
{
    public DualKeyDictionary( params DualKeyValue<K1, K2, V>[] content )
    {
        // Called with no arguments, this starts from an empty list.
        Content = content.ToList();
    }

    public List<DualKeyValue<K1, K2, V>> Content
    {
        get;
        set;
    }

    public V this[K1 key]
    {
        get
        {
            // A missing key yields default(V), because FirstOrDefault returns a default entry
            // whose Value is default.
            return Content.FirstOrDefault( ( element ) => object.Equals( element.FirstKey, key ) ).Value;
        }

        set
        {
            // A missing key gives index -1, and Content[-1] throws ArgumentOutOfRangeException.
            // The entry is a struct, so it is rebuilt and written back to change its value.
            int index = Content.FindIndex( ( element ) => object.Equals( element.FirstKey, key ) );
            var content = Content[index];
            Content[index] = new DualKeyValue<K1, K2, V>( content.FirstKey, content.SecondKey, value );
        }
    }

    public V this[K2 key]
    {
        get
        {
            return Content.FirstOrDefault( ( element ) => object.Equals( element.SecondKey, key ) ).Value;
        }

        set
        {
            int index = Content.FindIndex( ( element ) => object.Equals( element.SecondKey, key ) );
            var content = Content[index];
            Content[index] = new DualKeyValue<K1, K2, V>( content.FirstKey, content.SecondKey, value );
        }
    }

    public K2 GetKey( K1 firstKey )
    {
        // Uses First, so a missing key throws InvalidOperationException rather than returning a
        // default.
        return Content.First( ( element ) => object.Equals( element.FirstKey, firstKey ) ).SecondKey;
    }

    public K1 GetKey( K2 secondKey )
    {
        return Content.First( ( element ) => object.Equals( element.SecondKey, secondKey ) ).FirstKey;
    }

    public bool ContainsKey( K1 firstKey )
    {
        return Content.Any( ( element ) => object.Equals( element.FirstKey, firstKey ) );
    }

    public bool ContainsKey( K2 secondKey )
    {
        return Content.Any( ( element ) => object.Equals( element.SecondKey, secondKey ) );
    }


    public IEnumerator GetEnumerator()
    {
        // Enumerates DualKeyValue entries in insertion order.
        return Content.GetEnumerator();
    }

    public void Add( K1 firstKey, K2 secondKey, V value )
    {
        Content.Add( new DualKeyValue<K1, K2, V>( firstKey, secondKey, value ) );
    }
}

public struct DualKeyValue<K1, K2, V>
{
    public DualKeyValue( K1 firstKey, K2 secondKey, V value )
    {
        FirstKey = firstKey;
        SecondKey = secondKey;
        Value = value;
    }

    public K1 FirstKey
    {
        get;
        private set;
    }

    public K2 SecondKey
    {
        get;
        private set;
    }

    public V Value
    {
        get;
        set;
    }
}
