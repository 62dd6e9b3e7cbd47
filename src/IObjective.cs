/// <summary>
/// Defines an objective that the player must handle in order to complete a level.
/// </summary>
public interface IObjective
{
    /// <summary>
    /// Gets the type of the objective.
    /// </summary>
    /// <value>The type of the objective.</value>
    EObjectiveType ObjectiveType { get;}

    /// <summary>
    /// Gets the objective target.
    /// </summary>
    /// <value>Defines what the objective is targeting.</value>
    EObjectiveTarget ObjectiveTarget {get;}
    
    /// <summary>
    /// Gets the block type. This is used if the objective target is defined as an item or resource type.
    /// </summary>
    /// <value>Block type targeted by the objective.</value>
    EBlockType BlockType { get; }
    
    /// <summary>
    /// Either gets the amount of resource to collect, or damage to apply to the asteroid, depending on the objective type. 
    /// </summary>
    int Amount{get;}
    
    
    /// <summary>
    /// Sets the type of the objective.
    /// </summary>
    /// <param name="objectiveType">Objective type.</param>
    void SetObjectiveType(EObjectiveType objectiveType);


    /// <summary>
    /// Sets the objective target.
    /// </summary>
    /// <param name="objectiveTarget">Objective target.</param>
    void SetObjectiveTarget(EObjectiveTarget objectiveTarget);

    /// <summary>
    /// Sets the block type.
    /// </summary>
    /// <param name="blockType">Block type.</param>
    void SetBlockType(EBlockType blockType);

    /// <summary>
    /// Sets the amount.
    /// </summary>
    /// <param name="amount">Amount.</param>
    void SetAmount(int amount);

    /// <summary>
    /// Checks if the current block has completed the objective. I.e. whether all of its conditions have
    /// been reached. 
    /// </summary>
    /// <returns>true/false</returns>
    bool CheckObjectiveCondition();
}
