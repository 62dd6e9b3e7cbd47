/*
 * Plain data record pairing a block type with a health value.
 */
using System;
public class SpawnInfo
{
    public EBlockType Type;

    public int Health;
}
