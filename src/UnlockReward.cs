/*
 * XML-serializable reward holding a reward type and an amount read from the RewardType and Amount
 * attributes; XmlSerializer uses the parameterless constructor.
 */
using System.Xml.Serialization;
using UnityEngine;

[System.Serializable]
public class UnlockReward
{
    public UnlockReward() : base() {}
    
    public UnlockReward(EUnlockRewardType unlockRewardType, int amount) {
        this.UnlockRewardType = unlockRewardType;
        this.Amount = amount;
    }

    [XmlAttribute("RewardType")]
    public EUnlockRewardType UnlockRewardType{ get; set;}
    
    [XmlAttribute("Amount")]
    public int Amount { get; set; }
}
