/*
 * Prices, in hard currency, the gap between an upgrade's cost and the player's stock, and sells
 * exactly that gap. InitValues works out and displays the missing amounts and the price. It must
 * run before TryBuyResources, which reads the same fields. A purchase spends the hard currency,
 * grants each missing amount, hides the window and raises OnPurchaseComplete with success and the
 * price. The back and close buttons raise it with false and 0 instead.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuyResourcesWindow : Window
{
    /// <summary>
    /// Listeners get the window, whether resources were bought, and the hard currency spent, which
    /// is 0 on cancel.
    /// </summary>
    public delegate void PurchaseComplete(object sender, bool success, int cost);
    public event PurchaseComplete OnPurchaseComplete;

    public GameObject Credits;
    public GameObject Iridium;
    public GameObject PetroChemicals;
    public GameObject Magnetites;
    public GameObject Nanotubes;
    public Text DiamondsText;

    private int creditsNeeded;
    private int iridiumNeeded;
    private int chemicalsNeeded;
    private int magnetitesNeeded;
    private int nanotubesNeeded;
    private int hardCurrencyNeeded;

    public void InitValues(UpgradeConfig upgradeToBuy)
    {
        // Each shortfall is clamped at 0: a cost of 500 credits with 320 held gives 180, and with
        // 600 held gives 0 rather than -100.
        creditsNeeded = Mathf.Max(0, upgradeToBuy.CostsCredits - ResourceManager.Instance.GetCredits());
        iridiumNeeded = Mathf.Max(0, upgradeToBuy.CostsIridium - ResourceManager.Instance.GetResources(EBlockType.Iridium));
        nanotubesNeeded = Mathf.Max(0, upgradeToBuy.CostsNanoTubes - ResourceManager.Instance.GetResources(EBlockType.OrganicNanotubes));
        chemicalsNeeded = Mathf.Max(0, upgradeToBuy.CostsPetroChemicals - ResourceManager.Instance.GetResources(EBlockType.Petrochemicals));
        magnetitesNeeded = Mathf.Max(0, upgradeToBuy.CostsMagnetites - ResourceManager.Instance.GetResources(EBlockType.Magnetite));
        
        // Rows appear only for resources still missing, so a zero shortfall hides its row and
        // skips its text update below.
        Credits.SetActive(creditsNeeded > 0);
        Iridium.SetActive(iridiumNeeded > 0);
        PetroChemicals.SetActive(chemicalsNeeded > 0);
        Nanotubes.SetActive(nanotubesNeeded > 0);
        Magnetites.SetActive(magnetitesNeeded > 0);

        if (creditsNeeded > 0)
        {
            Credits.GetComponentInChildren<Text>().text = creditsNeeded.ToString();
        }
        if (iridiumNeeded > 0)
        {
            Iridium.GetComponentInChildren<Text>().text = iridiumNeeded.ToString();
        }
        if (chemicalsNeeded > 0)
        {
            PetroChemicals.GetComponentInChildren<Text>().text = chemicalsNeeded.ToString();
        }
        if (nanotubesNeeded > 0)
        {
            Nanotubes.GetComponentInChildren<Text>().text = nanotubesNeeded.ToString();
        }
        if (magnetitesNeeded > 0)
        {
            Magnetites.GetComponentInChildren<Text>().text = magnetitesNeeded.ToString();
        }
        
        // Credits convert at their own rate, while the four rare resources are summed and
        // converted in one call, so 10 iridium plus 5 nanotubes are priced as 15 units.
        hardCurrencyNeeded = ResourceConverter.CreditsToHardCurrency(creditsNeeded);
        hardCurrencyNeeded += ResourceConverter.ResourceToHardCurrency(iridiumNeeded + chemicalsNeeded + nanotubesNeeded + magnetitesNeeded);
        DiamondsText.text = hardCurrencyNeeded.ToString();
    }

    public void TryBuyResources()
    {
        if (ResourceManager.Instance.HasSufficientHardCurrency(hardCurrencyNeeded))
        {
            ResourceManager.Instance.DecreaseHardCurrency(hardCurrencyNeeded);
            if(creditsNeeded > 0)
                ResourceManager.Instance.IncreaseCredits(creditsNeeded);
            if(iridiumNeeded > 0)
                ResourceManager.Instance.IncreaseResources(EBlockType.Iridium, iridiumNeeded);
            if(chemicalsNeeded > 0)
                ResourceManager.Instance.IncreaseResources(EBlockType.Petrochemicals, chemicalsNeeded);
            if(nanotubesNeeded > 0)
                ResourceManager.Instance.IncreaseResources(EBlockType.OrganicNanotubes, nanotubesNeeded);
            if(magnetitesNeeded > 0)
                ResourceManager.Instance.IncreaseResources(EBlockType.Magnetite, magnetitesNeeded);

            // Listeners run after the granted resources are in place and this window is hidden, so
            // a retried upgrade sees the new stock.
            WindowManager.Instance.HideActiveWindow();

            if (OnPurchaseComplete != null)
            {
                OnPurchaseComplete(this, true, hardCurrencyNeeded);
            }
        }
        else
        {
            // Without enough hard currency nothing is spent and no event is raised; the diamond
            // shop opens instead.
            WindowManager.Instance.ShowWindow<DiamondShop>();
        }
    }

    public override void OnBackButtonPressed()
    {
        base.OnBackButtonPressed();

        if (OnPurchaseComplete != null)
        {
            OnPurchaseComplete(this, false, 0);
        }

        WindowManager.Instance.HideActiveWindow();
    }

    public void CloseButtonPressed()
    {
        if (OnPurchaseComplete != null)
        {
            OnPurchaseComplete(this, false, 0);
        }

        WindowManager.Instance.HideActiveWindow();
    }
}
