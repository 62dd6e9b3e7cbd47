/*
 * Spawns a floating reward marker: it instantiates Asset under Container, picks an icon and a
 * collect sound from the reward type, and writes the amount. It then hands the marker to its
 * RewardMover to fly from the given grid cell.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardFeedbackUI : MonoBehaviour
{
    public Transform Container;
    public GameObject Asset;
    public Sprite Diamond;
    public Sprite Energy;
    public Sprite Iridium;
    public Sprite Magnetites;
    public Sprite PetroChemicals;
    public Sprite NanoTubes;

    public void ShowRewardFeedback(Reward reward, Point2 gridCell)
    {
        GameObject feedback = GameObject.Instantiate(Asset);
        feedback.transform.SetParentUI(Container);
        feedback.transform.localPosition = Vector3.zero;

        Sprite sprite = null;

        if (reward.Type == ERewardType.Energy)
        {
            sprite = Energy;
            SFXManager.Instance.PlaySound(SFXManager.Instance.CollectEnergySFX, 1f);
        }
        if (reward.Type == ERewardType.HardCurrency)
        {
            sprite = Diamond;
            SFXManager.Instance.PlaySound(SFXManager.Instance.CollectDiamondsSFX, 1f);
        }
        // All materials share one sound while the icon depends on the resource; a material outside
        // these four leaves the sprite null.
        if (reward.Type == ERewardType.Material)
        {
            if (reward.Resource == EBlockType.Iridium)
                sprite = Iridium;
            if (reward.Resource == EBlockType.Magnetite)
                sprite = Magnetites;
            if (reward.Resource == EBlockType.OrganicNanotubes)
                sprite = NanoTubes;
            if (reward.Resource == EBlockType.Petrochemicals)
                sprite = PetroChemicals;

            SFXManager.Instance.PlaySound(SFXManager.Instance.CollectRareMaterialsSFX, 1f);
        }

        // This writes into the first Image and Text found under the marker, the same ones
        // RewardMover fades.
        feedback.GetComponentInChildren<Image>().sprite = sprite;
        feedback.GetComponentInChildren<Text>().text = reward.Amount.ToString();
        feedback.GetComponent<RewardMover>().StartMove(gridCell);
    }
}
