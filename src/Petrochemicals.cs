/*
 * A resource kind whose amount constructor fixes probability 1 and value 100.
 */
using UnityEngine;

public class Petrochemicals : Resource
{
    public Petrochemicals()
    {
        Amount = DefaultAmount;
    }
    public Petrochemicals(int amount) : base(1f)
    {
        Amount = amount;
        Value = 100;
    }
}
