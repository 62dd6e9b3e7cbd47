/*
 * Records the factors behind one SubChain's damage. CalculateDamage sets InputMultiplier only for
 * input chains and ItemDamage only for item chains.
 */
using UnityEngine;

public class SubChainLog
{
    public float ChainLength
    {
        get;
        set;
    }

    public float ChainMultiplier
    {
        get;
        set;
    }

    public float InputMultiplier
    {
        get;
        set;
    }

    public float ItemDamage
    {
        get;
        set;
    }

    public float Total
    {
        get;
        set;
    }
}
