/*
 * Names a resource type with its probability, default 1; Amount is not set by this constructor, so
 * it stays 0 unless a subclass assigns it.
 */
using UnityEngine;
using System;

public class ResourceContainer
{
    public ResourceContainer(Type resource, float probability = 1f)
    {
        Resource = resource;
        Probability = probability;
    }

    public Type Resource { get; protected set; }
    public float Probability { get; protected set; }
    public int Amount { get; protected set; }
}
