/*
 * A resource kind whose amount constructor fixes probability 1 and value 20.
 */
using UnityEngine;

public class Magnetite : Resource {
    public Magnetite()
    {
        Amount = DefaultAmount;
    }
    public Magnetite(int amount) : base(1f)
    {
        Amount = amount;
        Value = 20;
    }
}
