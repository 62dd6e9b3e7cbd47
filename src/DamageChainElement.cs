using UnityEngine;

public class DamageChainElement
{
    public DamageChainElement()
    {
        // Every element starts at 1 damage and time index 0 until the chain sets it.
        Damage = 1;
        TimeIndex = 0;
    }

    public IBlock BlockToDestroy
    {
        get;
        set;
    }

    public Point2 Position
    {
        get;
        set;
    }

    /// <summary>
    /// If BlockToDestroy is not null, this will contain a reference to the block, that started the destruction.
    /// </summary>
    public IBlock DestroyedBy
    {
        get;
        set;
    }

    public int TimeIndex
    {
        get;
        set;
    }

    public int Damage
    {
        get;
        set;
    }
}
