/*
 * Keeps the player's amounts of four resource types in a lazily created singleton, mirrored in
 * PlayerPrefs under "<type>_storage" keys. The constructor loads or creates each key, and
 * increases are capped by a capacity derived from the player's best rare-material reward. A
 * PlayerPrefs flag records whether the near-full notice has been shown.
 */
using UnityEngine;
using System.Collections.Generic;

public class Storage {
	private const float notificationCapacityPercent = 0.75f;
	const string playerPrefsKey = "_storage"; 
	const string notificationShownKey = "notificationShown" + playerPrefsKey;
	SortedDictionary<string, int> Resources = new SortedDictionary<string, int>();
	
	static Storage instance;
	List<EBlockType> resourceTypes = new List<EBlockType>() { EBlockType.Iridium, EBlockType.Magnetite, EBlockType.OrganicNanotubes, EBlockType.Petrochemicals };

	private Storage() {
		foreach (EBlockType type in resourceTypes) {
			string key = "" + type + playerPrefsKey;
			if (PlayerPrefs.HasKey(key)) {
				Resources.Add(key, PlayerPrefs.GetInt(key));
			}else{
				Resources.Add(key, 0);
				PlayerPrefs.SetInt(key,0);
			}
		}
    }

    public static Storage Instance {
		get {
			if (instance != null) {
				return instance;			
			} else {
				Storage storage = new Storage();
				instance = storage;
				return storage;
			}
		}
	}

	public void ResetStorage(){
		foreach (EBlockType type in resourceTypes) {
			string key = "" + type + playerPrefsKey;
			Resources[key] = 0;
			PlayerPrefs.SetInt(key,0);
		}
	}

	public int GetResource(EBlockType resourceType){
		string key = "" + resourceType + playerPrefsKey;
		// A type outside resourceTypes has no key here, and the dictionary indexer throws.
		return Resources[key];
	}
	
	public void IncreaseResource(EBlockType resourceType, int increase){
		string key = "" + resourceType + playerPrefsKey;
		// Only the upper bound is applied, so a negative increase lowers the amount with no floor.
		int newValue = Mathf.Min(Resources[key] + increase, MaxCapacity);
		Resources[key] = newValue;
		PlayerPrefs.SetInt(key, newValue);
	}

	public int MaxCapacity {
		get {
			// Integer math: a reward of 1234 gives 1234 * 10 / 100 = 123, so capacity is 12300.
			int maxAmountRare = PlayerStats.Instance.HighestRareMaterialReward * 10 / 100;
			return maxAmountRare * 100;
	    }
	}

	public bool ShouldShowNotification() {
		if (NotificationMessageShown)
			return false;
		float maxCapacity = MaxCapacity;
		foreach (var type in resourceTypes) {
			if (GetResource(type) / maxCapacity >= notificationCapacityPercent) {
				return true;
			}
		}
		return false;
	}

	public bool NotificationMessageShown {
		get {
			if (PlayerPrefs.HasKey(notificationShownKey)) {
				// A stored 0 means shown; the first read writes 1 and reports not shown.
				return PlayerPrefs.GetInt(notificationShownKey) == 0;
			} else {
				PlayerPrefs.SetInt(notificationShownKey, 1);
				return false;
			}
		}
		set {
			PlayerPrefs.SetInt(notificationShownKey, value ? 0 : 1);
		}
	}
}
