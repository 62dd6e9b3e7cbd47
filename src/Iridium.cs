/*
 * A resource kind whose amount constructor fixes probability 1 and value 5.
 */
using UnityEngine;

public class Iridium : Resource
{
    public Iridium()
    {
        Amount = DefaultAmount;
    }
    public Iridium(int amount) : base(1f)
    {
        Amount = amount;
        Value = 5;
    }
}
