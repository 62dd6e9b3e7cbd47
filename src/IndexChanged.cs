using System;

/// <summary>
/// Index changed.
/// </summary>
public delegate void IndexChanged(int newIndex);
