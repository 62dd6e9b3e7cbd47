/// <summary>
/// Icon kinds a block or line blocker can show. A name ending in a number is one variant of a kind,
/// such as the five boulders. Values count up from Empty at zero in declaration order, so Boulder_1
/// is 1 and Diamond is 6.
/// </summary>
public enum EIcon
{
    Empty,
    Boulder_1,
    Boulder_2,
    Boulder_3,
    Boulder_4,
    Boulder_5,

    Diamond,

    /// <summary>
    /// Container is 7 and its three damaged variants follow directly as 8, 9 and 10.
    /// </summary>
    Container,
    DamagedContainer_1,
    DamagedContainer_2,
    DamagedContainer_3,

    Water,
    Deuterium,
    Gold,
    Crystal,
    Minerals,
    Iridium,
    Magnetite,
	OrganicNanotubes,
	Petrochemicals,
	
    Debris,
    Scene,

    Default,

    ToxicCloud,
    ToxicCloudActivated,

    Vulcano_01,
    Vulcano_02,
    Vulcano_03,
    Vulcano_04,
    Vulcano_05,

    Magma_1,
    Magma_2,
    Magma_3,

    FreezeUp_1,
    FreezeUp_2,
    FreezeUp_3,
	
	DefaultItem,
	
	HorizontalItem_H,
	HorizontalItem_V,
	
	VerticalItem_V,
	VerticalItem_H,
	
	CircleItem,
	
	AllOfAKindItem_1,
	AllOfAKindItem_2,
	AllOfAKindItem_3,
	AllOfAKindItem_4,
	AllOfAKindItem_5,
	
	/// <summary>
	/// Connector icons come in five groups of three, named group then variant, so ConnectorItem_2_1
	/// comes right after ConnectorItem_1_3.
	/// </summary>
	ConnectorItem_1_1,
	ConnectorItem_1_2,
	ConnectorItem_1_3,
	
	ConnectorItem_2_1,
	ConnectorItem_2_2,
	ConnectorItem_2_3,
	
	ConnectorItem_3_1,
	ConnectorItem_3_2,
	ConnectorItem_3_3,
	
	ConnectorItem_4_1,
	ConnectorItem_4_2,
	ConnectorItem_4_3,
	
	ConnectorItem_5_1,
	ConnectorItem_5_2,
	ConnectorItem_5_3,
	
	PowerupRecolor,
	PowerupCross,
	PowerupHazard,
	
	DefaultLineBlocker,
	
	Scene_V,
	Scene_H,
	
	Destructable_V_1,
	Destructable_H_1,
	
	Destructable_V_2,
	Destructable_H_2,
	
	Destructable_V_3,
	Destructable_H_3,
	
    Random,
    FilledScene,
}
