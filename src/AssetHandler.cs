/*
 * Holds the sprites the game draws, as serialized public fields filled in the Unity Inspector and
 * read by other scripts through the static Instance. The fields are grouped by use: containers and
 * their glows, items and their previews, powerups, blockers and boards per galaxy type, and
 * research and upgrade levels numbered 1 to 5. Apart from Start, which publishes the component as
 * Instance, it has no logic.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class AssetHandler : MonoBehaviour
{
    /// <summary>
    /// Assigned only in Start, which Unity runs after every Awake in the scene, so code that reads
    /// Instance from an Awake sees null. If more than one AssetHandler exists, the last one to run
    /// Start wins.
    /// </summary>
    public static AssetHandler Instance { get; private set; }

    #region PUBLIC_MEMBERS

    public Sprite Default;
    public Sprite Container;
    /// <summary>
    /// The three damaged container sprites are numbered states of the same container, kept as
    /// separate fields rather than an array.
    /// </summary>
    public Sprite DamagedContainer_1;
    public Sprite DamagedContainer_2;
    public Sprite DamagedContainer_3;

    // containers
    public Sprite Water;
    public Sprite Deuterium;
    public Sprite Gold;
    public Sprite Minerals;
    public Sprite Crystal;
    public Sprite Iridium;
    public Sprite Magnetite;
    public Sprite OrganicNanotubes;
    public Sprite Petrochemicals;    
    public Sprite Debris;
    public Sprite Diamond;
    public Sprite Credits;

    //objectives
    public Sprite ObjectiveReduceHealth;
    public Sprite ObjectiveDestroyAsteroid;

    // container glow
    public Sprite WaterGlow;
    public Sprite GoldGlow;
    public Sprite CrystalGlow;
    public Sprite MineralsGlow;
    public Sprite DeuteriumGlow;

    public Sprite ItemGlow;

    public Sprite Vulcano_01;
    public Sprite Vulcano_02;
    public Sprite Vulcano_03;
    public Sprite Vulcano_04;
    public Sprite Vulcano_05;
    public Sprite Magma_1;
    public Sprite Magma_2;
    public Sprite Magma_3;

    public Sprite FreezeUp_1;
    public Sprite FreezeUp_2;
    public Sprite FreezeUp_3;

    public Sprite DefaultItem;
    public Sprite HorizontalItem_H;
    public Sprite HorizontalItem_V;
    public Sprite VerticalItem_H;
    public Sprite VerticalItem_V;
    public Sprite CircleItem;
    public Sprite AllOfAKindItem_1;
    public Sprite AllOfAKindItem_2;
    public Sprite AllOfAKindItem_3;
    public Sprite AllOfAKindItem_4;
    public Sprite AllOfAKindItem_5;

    /// <summary>
    /// Each ConnectorItem level holds an array of sprites instead of the single sprite the other
    /// item levels use, so callers must index into it.
    /// </summary>
    public Sprite[] ConnectorItem_1;
    public Sprite[] ConnectorItem_2;
    public Sprite[] ConnectorItem_3;
    public Sprite[] ConnectorItem_4;
    public Sprite[] ConnectorItem_5;
    
    public Sprite PowerupRecolor;
    public Sprite PowerupCross;
    public Sprite PowerupHazard;

    public Sprite RockGalaxy;
    public Sprite GasGalaxy;
    public Sprite IceGalaxy;
    public Sprite FireGalaxy;

    /// <summary>
    /// Blocker and line blocker sprites come as arrays per galaxy type, while the unbreakable and
    /// board sprites below use one sprite per type, with Comet added as a fifth type.
    /// </summary>
    public Sprite[] RockBlocker;
    public Sprite[] GasBlocker;
    public Sprite[] IceBlocker;
    public Sprite[] FireBlocker;

    public Sprite[] RockLineBlocker;
    public Sprite[] GasLineBlocker;
    public Sprite[] IceLineBlocker;
    public Sprite[] FireLineBlocker;

    public Sprite RockUnbreak;
    public Sprite GasUnbreak;
    public Sprite IceUnbreak;
    public Sprite FireUnbreak;
    public Sprite CometUnbreak;

    public Sprite RockBoard;
    public Sprite GasBoard;
    public Sprite IceBoard;
    public Sprite FireBoard;
    public Sprite CometBoard;

    public Sprite RockUnbreakFilled;
    public Sprite GasUnbreakFilled;
    public Sprite IceUnbreakFilled;
    public Sprite FireUnbreakFilled;
    public Sprite CometUnbreakFilled;

    // assets per skill and level (_1 until _5)
    // unlocked state
    public Sprite ResearchSkillUnlock_1;
    public Sprite ResearchSkillUnlock_2;
    public Sprite ResearchSkillUnlock_3;
    public Sprite ResearchSkillUnlock_4;
    public Sprite ResearchSkillUnlock_5;
    public Sprite ResearchSkillFull_1;
    public Sprite ResearchSkillFull_2;
    public Sprite ResearchSkillFull_3;
    public Sprite ResearchSkillFull_4;
    public Sprite ResearchSkillFull_5;

    // Sprites for preview level
    public Sprite ResearchPreview_1;
    public Sprite ResearchPreview_2;
    public Sprite ResearchPreview_3;
    public Sprite ResearchPreview_4;
    public Sprite ResearchPreview_5;

    //Sprites for Item Upgrade Panel
    public Sprite ItemUpgradeFull_1;
    public Sprite ItemUpgradeFull_2;
    public Sprite ItemUpgradeFull_3;
    public Sprite ItemUpgradeFull_4;
    public Sprite ItemUpgradeFull_5;

    // Item Previews
    public Sprite[] ItemVerticalPreviews;
    public Sprite[] ItemHorizontalPreviews;
    public Sprite[] ItemCirclePreviews;
    public Sprite[] ItemAllOfAKindPreviews;
    public Sprite[] ItemConnectorPreviews;
    #endregion

    #region PRIVATE_METHODS

    /// <summary>
    /// Registration happens in Start rather than Awake, so scripts must not reach for Instance
    /// before the first frame.
    /// </summary>
    void Start()
    {
        Instance = this;
    }
    #endregion

    #region PUBLIC_METHODS
    #endregion
}
