/*
 * Holds the unlock tables deserialized from XML, with one list per galaxy type plus a list of
 * bonus rewards, and decides what finishing a level unlocks. UpdateUnlocks unlocks the next level.
 * On a first successful finish it also queues a reward in UnlocksToShow, which callers display and
 * clear.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

[System.Serializable]
public class UnlockableContentDatabase
{
    /// <summary>
    /// UnlocksToShow is not serialized, so the constructor creates it empty.
    /// </summary>
    public UnlockableContentDatabase() : base() {
        this.UnlocksToShow = new List<UnlockReward>();
    }

    [XmlElement("RockGalaxyContent")]
    public List<UnlockableContent> RockGalaxyUnlocks { get; set; }

    [XmlElement("GasGalaxyContent")]
    public List<UnlockableContent> GasGalaxyUnlocks { get; set; }
    
    [XmlElement("IceGalaxyContent")]
    public List<UnlockableContent> IceGalaxyUnlocks { get; set; }
    
    [XmlElement("FireGalaxyContent")]
    public List<UnlockableContent> FireGalaxyUnlocks { get; set; }

    [XmlElement("UnlockableRewards")]
    public List<UnlockReward> UnlockRewards { get; set; }

    [XmlIgnore]
    public List<UnlockReward> UnlocksToShow { get; private set; }
    
    [XmlIgnore]
    public List<UnlockableContent> this[EAsteroidType type]{
        get {
            switch(type) {
                case EAsteroidType.Rock:
                    return RockGalaxyUnlocks;
                case EAsteroidType.Gas:
                    return GasGalaxyUnlocks;
                case EAsteroidType.Ice:
                    return IceGalaxyUnlocks;
                case EAsteroidType.Fire:
                    return FireGalaxyUnlocks;
            }
            return null;
        }
    }

    public void UpdateUnlocks(Level level, int levelIndex){
        if(levelIndex < BaseGrid.Levels.Count){
            //Unlock Next Level
            Level.Unlock(levelIndex + 1);
            
            CameraHandler.Instance.RotateTo(levelIndex);
        }
        
        // Content is looked up only while the level has no successful plays and is not level 0;
        // for example, level 8 reads entry 7 of its galaxy type's list.
        if(level.TimesPlayedSuccessful == 0 && levelIndex > 0) {
            
            //Unlock new content
            UnlockableContent unlock = this[level.AsteroidType][levelIndex - 1];
            
            if(unlock != null 
               && unlock.UnlockType == EUnlockType.Galaxy) 
            {
                //Unlock something
                UnlockReward reward = new UnlockReward(EUnlockRewardType.Galaxy, unlock.Index);
                this.UnlocksToShow.Add(reward);
            }else{
                // show unlocker in every 4th level
                if(levelIndex % 4 == 0){
                    // The counter in PlayerPrefs hands out bonus rewards once each, in list order,
                    // read from the static database in GameManager.
                    int nextUnlockIndex = PlayerPrefs.HasKey("UnlockedBonusRewards") ? PlayerPrefs.GetInt("UnlockedBonusRewards") : 0;
                    this.UnlocksToShow.Add(GameManager.UnlockableContentDatabase.UnlockRewards[nextUnlockIndex]);
                    PlayerPrefs.SetInt("UnlockedBonusRewards", nextUnlockIndex + 1);
                }
            }
            
            
        }
    }
}
