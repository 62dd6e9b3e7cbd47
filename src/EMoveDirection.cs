/*
 * Move directions numbered 0 to 8 under Flags, with None as 0.
 */
using System;

[Flags]
public enum EMoveDirection
{
    None = 0,
    Left = 1,
    Right = 2,
    Up = 3,
    Down = 4,
    UpLeft = 5,
    UpRight = 6,
    DownLeft = 7,
    DownRight = 8
}
