/*
 * Base for resource kinds; Name is the runtime class name, so each subclass reports its own, and
 * Probability and Value are set only through constructors or subclasses.
 */
using UnityEngine;

public class Resource : IResource
{
    public static int DefaultAmount = 0;

    public Resource() { }

    public Resource(float probability)
    {
        Probability = probability;
    }

    public string Name
    {
        get { return GetType().Name; }
    }

    public float Probability { get; protected set; }
    public int Value { get; protected set; }
    public int Amount { get; set; }
    public bool IsScanned { get; set; }
}
