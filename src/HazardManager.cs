/*
 * Singleton that sends per-turn updates and resets to the static hazard classes active in the
 * current level. Start fills the type-to-delegate tables and sets the active list to toxic cloud
 * only. InitializeHazards replaces that list and resets each listed hazard. UpdateHazards then
 * runs each active hazard's update in list order.
 */
using System.Collections.Generic;
using UnityEngine;

public class HazardManager : MonoBehaviour
{
	public static HazardManager Instance { get; private set; }

	public List<EHazardType> HazardTypes { get; private set; }

	public Transform ToxicCloudGreen;
	public Transform ToxicCloudOrange;
    public Transform ToxicCloudRed;

    public Transform FreezeUpIdle;
    public Transform FreezeUpExpand;
    public Transform FreezeUpSpawn;

	/// <summary>
	/// Every type that appears in HazardTypes needs an entry in both tables; otherwise the indexer
	/// throws KeyNotFoundException.
	/// </summary>
	public Dictionary<EHazardType, UpdateHazard> UpdateHazardDelegates;
	public Dictionary<EHazardType, Reset> ResetHazardDelegates;

	private void Start()
	{
		HazardManager.Instance = this;

		this.UpdateHazardDelegates = new Dictionary<EHazardType, UpdateHazard>()
		{
			{ EHazardType.Rubble, RubbleHazard.UpdateHazard },
			{ EHazardType.MeteorShower, MeteorShowerHazard.UpdateHazard },
			{ EHazardType.ToxicCloud, ToxicCloudHazard.UpdateHazard },
			{ EHazardType.Vulcano, VulcanoHazard.UpdateHazard },
			{ EHazardType.FreezeUp, FreezeUpHazard.UpdateHazard }
		};

		this.ResetHazardDelegates = new Dictionary<EHazardType, Reset>()
		{
			{ EHazardType.Rubble, RubbleHazard.Reset },
			{ EHazardType.MeteorShower, MeteorShowerHazard.Reset },
			{ EHazardType.ToxicCloud, ToxicCloudHazard.Reset },
			{ EHazardType.Vulcano, VulcanoHazard.Reset },
			{ EHazardType.FreezeUp, FreezeUpHazard.Reset }
		};

		// Default
		this.HazardTypes = new List<EHazardType>()
		{
			EHazardType.ToxicCloud
		};
	}

	public void InitializeHazards(List<EHazardType> hazardTypes)
	{
		this.HazardTypes = hazardTypes;

		foreach (var t in this.HazardTypes)
		{
			// Reset all hazard variables
			this.ResetHazardDelegates[t]();
		}
	}

	public void UpdateHazards(BaseGrid grid)
	{
		// List order decides which hazard changes the board first within a turn.
		foreach (var type in this.HazardTypes)
		{
			// Check all hazards
			this.UpdateHazardDelegates[type](grid);
		}
	}
}
