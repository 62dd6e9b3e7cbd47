/*
 * A resource kind whose amount constructor fixes probability 1 and value 50.
 */
using UnityEngine;

public class OrganicNanotubes : Resource
{
    public OrganicNanotubes()
    {
        Amount = DefaultAmount;
    }
    public OrganicNanotubes(int amount) : base(1f)
    {
        Amount = amount;
        Value = 50;
    }
}
