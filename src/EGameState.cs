using System;

/// <summary>
/// Defines game states. 
/// </summary>
[Flags]
public enum EGameState
{
    /// <summary>
    /// Default state 
    /// </summary>
    None = 0, 
    
    /// <summary>
    /// GameState for the landing sequence. Called seldomly.
    /// </summary>
    Landing = 1,
    
    /// <summary>
    /// GameState for a normal round in the game.
    /// </summary>
    Moving = 2,
    
    /// <summary>
    /// GameState for the leaving sequence. Called seldomly.
    /// </summary>
    Leaving = 4,
    
    /// <summary>
    /// GameState when player has reached a GameOver condition
    /// </summary>
    GameOver = 8, 
    
    /// <summary>
    /// GameState for presenting the result the player has reached during the sequence.
    /// </summary>
    ResultScreen = 16,
    
    /// <summary>
    /// GameState when ending sequence is playing
    /// </summary>
    EndSequence = 32,

    /// <summary>
    /// GameState while a game is being set up; the F1 debug key adds no time then.
    /// </summary>
    Init = 64
}
