/// <summary>
/// defines values of enum type
/// </summary>
public enum EBlockType
{
    /// <summary>
    /// Block is empty.
    /// </summary>
    Empty,
    
    /// <summary>
    /// Block has a random type.
    /// </summary>
    Random,
    
    /// <summary>
    /// Block is a rubble
    /// </summary>
    Rubble,
    
    /// <summary>
    /// Block is water
    /// </summary>
    Water,
    
    /// <summary>
    /// Block is gold
    /// </summary>
    Gold,
    
    /// <summary>
    /// Block is deuterium
    /// </summary>
    Deuterium,
    
    /// <summary>
    /// Block is cyrstal 
    /// </summary>
    Crystal, 
    
    /// <summary>
    /// Block is minerals
    /// </summary>
    Minerals,
    
    /// <summary>
    /// Block is iridium
    /// </summary>
    Iridium,
    
    /// <summary>
    /// Block containing organic nanotubes
    /// </summary>
    OrganicNanotubes,
    
    /// <summary>
    /// Block containing petrochemicals
    /// </summary>
    Petrochemicals, 
    
    /// <summary>
    /// Block containing magnetite
    /// </summary>
    Magnetite,
    
    /// <summary>
    /// Block is a destroyed environmental object
    /// </summary>
    Debris,
    
    /// <summary>
    /// Block is an environmental object
    /// </summary>
    Scene,
    
    /// <summary>
    /// Block is a container
    /// </summary>
    Container,
    
    /// <summary>
    /// Block is a diamond
    /// </summary>
    Diamond,
    
    /// <summary>
    /// Block is a hazard cleaner item
    /// </summary>
    HazardCleanerItem, 
    
    /// <summary>
    /// Block is a recolor item
    /// </summary>
    RecolorItem, 
    
    /// <summary>
    /// Block is a cross item
    /// </summary>
    CrossItem,
    
    /// <summary>
    /// Block is a toxicCloud block type
    /// </summary>
    ToxicCloud,
    
    /// <summary>
    /// Block is a vulcano block type
    /// </summary>
    Vulcano,
    
    /// <summary>
    /// Block is a magma block type
    /// </summary>
    Magma,
    
    /// <summary>
    /// Block is a freezeUp block type
    /// </summary>
    FreezeUp,
    
    /// <summary>
    /// Block is a default item
    /// </summary>
    DefaultItem,
    
    /// <summary>
    /// Block is a vertical item
    /// </summary>
    VerticalItem,
    
    /// <summary>
    /// Block is a horizontal item
    /// </summary>
    HorizontalItem,
    
    /// <summary>
    /// Block is a circle item
    /// </summary>
    CircleItem,
    
    /// <summary>
    /// Block is a allOfAKind item
    /// </summary>
    AllOfAKindItem,
    
    /// <summary>
    /// Block is a connector item
    /// </summary>
    ConnectorItem,
    
    /// <summary>
    /// Block has no block
    /// </summary>
    Default,
    
    /// <summary>
    /// Block has a unknown type
    /// </summary>
    Unknown, 
    
    /// <summary>
    /// Block is already filled with other block type
    /// </summary>
    FilledScene, 
    
    /// <summary>
    /// Block is cooled magma
    /// </summary>
    MagmaCooldown
}
