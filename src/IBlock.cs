using UnityEngine;


/// <summary>
/// Defines all blocks. 
/// </summary>
public interface IBlock
{
    /// <summary>
    /// Gets the grid this block is posted on 
    /// </summary>
    BaseGrid Parent { get; }
    

    /// <summary>
    /// Gets whether the current block is an item or not.
    /// </summary>
    bool IsItem {get;}
    
    /// <summary>
    /// Gets whether the current block is a powerup or not.
    /// </summary>
    bool IsPowerup {get;}
       
    /// <summary>
    /// Gets whether the current block is mineable or not.
    /// </summary>
    bool IsMineable {get;}
    
    
    /// <summary>
    /// Gets whether the current block is physics affected or not. I.e. whether it should fall down or not.
    /// </summary>
    bool IsPhysicsAffected { get; }
    
    
    /// <summary>
    /// Gets whether the current block is blocking diagonal movement.
    /// </summary>
    bool IsBlockingDiagonal { get; }
    
    /// <summary>
    /// Gets whether the current block is invincible or not. When giving a manual hit command to the grid, the grid will check if the 
    /// grid-hit by-touch fulfils one of the resulting conditions and attack for a specific amount of health. If the current block type
    /// is invincible, it will NOT take any damage. 
    /// </summary>
    bool IsInvincible { get; }
    
    /// <summary>
    /// Gets whether the current block is invincible for this round only.
    /// </summary>
    bool IsInvincibleForThisRound { get; set; }
    
    /// <summary>
    /// Gets whether the current block is spawnable or not. 
    /// </summary>
    bool IsSpawnable { get; }
    
    /// <summary>
    /// Gets whether the current block is a resource or not.
    /// </summary>
    bool IsResource { get; }
    
    /// <summary>
    /// Gets whether the current block is uneffected by a shuffle
    /// </summary>
    bool IsShuffleUneffected { get; }
    
    /// <summary>
    /// Gets whether the current block is filling a cell
    /// </summary>
    bool IsCellFilling { get; }
    
    /// <summary>
    /// Gets whether the current block is empty or a scene
    /// </summary>
    bool IsNeutral { get; }
    
    /// <summary>
    /// Gets whether the current block has a sprite or not. 
    /// </summary>
    bool HasNoSprite { get; }
    
    /// <summary>
    /// Gets the health. 
    /// </summary>
    int Health { get; }
    
    /// <summary>
    /// Gets the type of block that will be spawned when this block is destroyed
    /// </summary>
    EBlockType BlockSpawnedOnDestroy { get; }
    
    /// <summary>
    /// Gets the colour.
    /// </summary>
    UnityEngine.Color Color { get; }
    
    /// <summary>
    /// Gets the name.
    /// </summary>
    string Name { get; }
    
    /// <summary>
    /// Gets the icon type.
    /// </summary>
    EIcon IconType {get;}
    
    
    /// <summary>
    /// Gets the block type.
    /// </summary>
    EBlockType BlockType { get; }
    
    /// <summary>
    /// Gets the block interaction state.
    /// </summary>
    EBlockInteractionState BlockInteractionState { get; }
    
    /// <summary>
    /// Gets the Off-Set off the block.
    /// </summary>
    UnityEngine.Vector2 Offset { get; }

    /// <summary>
    /// Get the Grid cell of the current block
    /// </summary>
    Point2 GridCell {get;}
    
    /// <summary>
    /// Gets the amount of connection this block has to the combo
    /// </summary>
    int ConnectionsToCombo { get; }
    
    /// <summary>
    /// True when at least one connection to the combo exists
    /// </summary>
    bool IsConnectedToCombo { get; }
    
    /// <summary>
    /// Gets the amount of in a combo connected item blocks
    /// </summary>
    int ItemConnectionsToCombo { get; }
    
    /// <summary>
    /// True when at least one item is connected to the combo
    /// </summary>
    bool IsItemConnectedToCombo { get; }
    
    /// <summary>
    /// Indicates whether this block is part of a combination, or not.
    /// </summary>
    bool IsPartOfCombo { get; }

    /// <summary>
    /// indicates, if the block is highlighted
    /// </summary>
    bool IsHighlighted { get; }

    /// <summary>
    /// Gets whether this block is a hazard
    /// </summary>
    bool IsHazard { get; }

    /// <summary>
    /// Gets whether this block is blocked and immutable
    /// </summary>
    bool IsBlocked { get; }

    /// <summary>
    /// Gets the icon used
    /// </summary>
    Sprite Icon { get; }

    /// <summary>
    /// Gets or sets value indicating that block was moved in a same turn when it spawned. This is used for shuffle
    /// blocks that are reparented in the FallDown method, in which case they shouldn't print move warning.
    /// </summary>
    bool HasMoved { get; set; }
    
    /// <summary>
    /// Gets value that indicates how many board moves this block has been alive.
    /// </summary>
    int TurnsAlive { get; }

    /// <summary>
    /// Checks if a block isn't blocking a combo.
    /// Returns true when the block can be added or connect to the combo (based on neutral state of the block).
    /// </summary>
    /// <param name="other"></param>
    /// <returns></returns>
    bool AllowConnection(IBlock other);
  
    /// <summary>
    /// Checks if a block can be swapped.
    /// Returns wether a specific block allows to be switched.
    /// </summary>
    /// <param name="other"></param>
    /// <returns></returns>
    bool AllowSwap(IBlock other);
    
    
    /// <summary>
    /// Updates the current block. 
    /// </summary>
    void Update();

    /// <summary>
    /// Resets the off-set to zero. 
    /// </summary>
    void ResetOffset();

    /// <summary>
    /// Sets the new off-set of the block 
    /// </summary>
    /// <param name="newOffset">New off-set.</param>
    void SetOffset(UnityEngine.Vector2 newOffset);

    /// <summary>
    /// Sets the new grid-cell.
    /// </summary>
    /// <param name="newGridCell">New position in the grid.</param>
    void SetGridCell(Point2 newGridCell);
    
    /// <summary>
    /// Switches this block with the other block.
    /// </summary>
    /// <param name="other"></param>
    void Switch(IBlock other);
    
    /// <summary>
    /// Moves a block to another grid-cell.
    /// </summary>
    /// <param name="gridCell">Grid cell.</param>
    /// <param name="clearOldCell">If set to <c>true</c> clear old cell.</param>
    /// <param name="forceMove">If set to <c>true</c> force move.</param>
    /// <param name="clearSprite">If set to <c>true</c> clear sprite.</param>
    void Move(Point2 gridCell, bool clearOldCell = true, bool forceMove = false, bool clearSprite = true);
    
   
    /// <summary>
    /// Sets the type of the block that will be spawned when the block is destroyed
    /// </summary>
    /// <param name="blockType">Block type.</param>
    void SetSpawnOnDestroy(EBlockType blockType);
    
    
    /// <summary>
    /// Called when tapping the block without touching the top-left command block
    /// </summary>
    void ReceiveHold();
    
    /// <summary>
    /// Receives a touch command. i.e the current block receives a command to be touched.
    /// </summary>
    /// <param name="other">The other <c>GridBlock</c>.</param>
    void ReceiveTouch(EBlockType other);
    
    
    /// <summary>
    /// Receives a touch command while player has a combo going and touches the block directly
    /// </summary>
    void ReceiveComboTouch(EBlockType other);
    
    /// <summary>
    /// Ends combo touch
    /// </summary>
    void EndComboTouch(EBlockType other);
    
    /// <summary>
    /// A combo touch that can only be activated by touching directly the block after the Special Item was activated
    /// </summary>
    void ReceiveItemComboTouch(EBlockType other);
    
    /// <summary>
    /// Ends item combo touch
    /// </summary>
    void EndItemComboTouch(EBlockType other);
    
    /// <summary>
    /// Adds the current block to a combination manually.
    /// </summary>
    void AddToCombo();
    
    /// <summary>
    /// Removes the current block from the combination manually.
    /// </summary>
    void RemoveFromCombo(bool comboSuccessful);
    
    /// <summary>
    /// Increases number of turns alive value by one.
    /// </summary>
    void IncreaseTurnsAlive();
    
    /// <summary>
    /// Called when the current block is destroyed. 
    /// </summary>
    void OnDestroy();
    
    /// <summary>
    /// Called when the current block is released by the touch release. 
    /// </summary>
    /// <param name="comboSuccessful">Combo successful.</param>
    void Released(bool comboSuccessful);

    /// <summary>
    ///  Triggers on neighbour which is destroyed.
    /// </summary>
    void OnNeighbourDestroyed();

    /// <summary>
    /// Decreases health by amount.
    /// </summary>
    /// <param name="amount">Amount.</param>
    void DecreaseHealth(int amount);

    /// <summary>
    /// determines whether a block is a direct Neighbor
    /// </summary>
    /// <returns><c>true</c> if the specified other is neighbor; otherwise, <c>false</c>.</returns>
    /// <param name="other">Other.</param>
    bool IsNeighbor(IBlock other);

    /// <summary>
    /// get the direction between 2 neighbours
    /// </summary>
    /// <returns>EDirection</returns>
    /// <param name="other">Other.</param>
    EDirection GetDirectionToNeighbor(IBlock other);
}
