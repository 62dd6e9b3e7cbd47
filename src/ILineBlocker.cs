/// <summary>
/// Defines all line blockers.
/// </summary>
public interface ILineBlocker
{
    /// <summary>
    /// Gets the orientation of the line blocker.
    /// valid return values are 0 (vertical), 1 (horizontal), 2 (both)
    /// </summary>
    /// <value>The orientation.</value>
	ELineBlockerOrientation LineBlockerOrientation{ get; }
	
	/// <summary>
	/// Gets the index of the line blocker in its 2D array.
	/// </summary>
	/// <value>The index.</value>
    int Index { get; }
    
    /// <summary>
    /// Gets the name.
    /// </summary>
    string Name { get; }
    
    /// <summary>
    /// Gets the type of the line blocker.
    /// </summary>
    ELineBlockerType LineBlockerType { get; }
    
    /// <summary>
    /// Gets the health. 
    /// </summary>
    int Health { get; }
    
    /// <summary>
    /// Gets whether the current block is mineable or not.
    /// </summary>
    bool IsMineable {get;}
    
    /// <summary>
    /// Gets whether the current block has movement blocking property or not.
    /// </summary>
    bool IsMovementBlocker {get;}
    
    /// <summary>
    /// Gets whether the current block has combo chain blocking property or not.
    /// </summary>
    bool IsComboBlocker {get;}
    
    /// <summary>
    /// Gets whether the current block is invincible or not. When giving a manual hit command to the grid, the grid will check if the 
    /// grid-hit by-touch fulfils one of the resulting conditions and attack for a specific amount of health. If the current block type
    /// is invincible, it will NOT take any damage. 
    /// </summary>
    bool IsInvincible { get; }

	/// <summary>
	/// Gets icon
	/// </summary>
    UnityEngine.Sprite Icon { get; }
    
    /// <summary>
    /// Gets the amount of connection this block has to the combo
    /// </summary>
    int ConnectionsToCombo { get; }
    
    /// <summary>
    /// True if at least one connection to the combo exsists
    /// </summary>
    bool IsConnectedToCombo { get; }
    /// <summary>
    /// Increases the health.
    /// </summary>
    /// <param name="amount">Amount.</param>
    void IncreaseHealth(int amount);
    
    /// <summary>
    /// Decreases the health.
    /// </summary>
    /// <param name="amount">Amount.</param>
    void DecreaseHealth(int amount);
    
    /// <summary>
    /// Receives a touch command. i.e the current line blocker receives a command to be touched.
    /// </summary>
    /// <param name="other">The other <c>GridBlock</c>.</param>
    void ReceiveComboTouch(EBlockType other);
    
    /// <summary>
    /// Ends combo touch
    /// </summary>
    void EndComboTouch(EBlockType other);

	/// <summary>
	/// Occurres when line blocker is released
	/// </summary>
	void Released(bool comboSuccessful);
}
