/*
 * Base class for purchasable upgrade configs: five resource costs and an activation flag.
 * CanBeAfforded checks the costs against ResourceManager, and Afford deducts them.
 */
using System;
using System.Xml.Serialization;

[Serializable()]
public abstract class UpgradeConfig
{
    public int CostsCredits { get; set; }
    public int CostsMagnetites { get; set; }
    public int CostsNanoTubes { get; set; }
    public int CostsIridium { get; set; }
    public int CostsPetroChemicals { get; set; }

    /// <summary>
    /// Not serialized; the config managers set it at runtime.
    /// </summary>
    [XmlIgnore()]
    public bool IsActivated { get; set; }

    /// <summary>
    /// Gibt zurück, ob die Konfiguration überhaupt gekauft werden kann.
    /// </summary>
    public bool CanBeAfforded()
    {
        // Checks credits first and stops at the first shortfall; all five costs must pass.
        return ResourceManager.Instance.HasSufficientCredits(CostsCredits) &&
            ResourceManager.Instance.HasSufficientResources(EBlockType.Iridium, CostsIridium) &&
            ResourceManager.Instance.HasSufficientResources(EBlockType.OrganicNanotubes, CostsNanoTubes) &&
            ResourceManager.Instance.HasSufficientResources(EBlockType.Petrochemicals, CostsPetroChemicals) &&
            ResourceManager.Instance.HasSufficientResources(EBlockType.Magnetite, CostsMagnetites);
    }

    /// <summary>
    /// Kostet die Konfiguration.
    /// </summary>
    public void Afford()
    {
        // Deducts all five costs with no balance check of its own; CanBeAfforded is the separate
        // check.
        ResourceManager.Instance.DecreaseCredits(CostsCredits);
        ResourceManager.Instance.DecreaseResources(EBlockType.Iridium, CostsIridium);
        ResourceManager.Instance.DecreaseResources(EBlockType.OrganicNanotubes, CostsNanoTubes);
        ResourceManager.Instance.DecreaseResources(EBlockType.Petrochemicals, CostsPetroChemicals);
        ResourceManager.Instance.DecreaseResources(EBlockType.Magnetite, CostsMagnetites);
    }
}
