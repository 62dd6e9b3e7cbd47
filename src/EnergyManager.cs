/*
 * Keeps a fractional energy pool that refills from zero to MaxValue over 300 minutes. It refills
 * per frame in Update and, for time away, from a timestamp written to PlayerPrefs on pause, quit
 * and destroy. Awake sets Instance, fixes the maximum, loads the saved value and credits offline
 * refill. TryUse spends energy and GetCost prices a level from Costs. Listeners registered through
 * OnEnergyChanged hear each spend, restore and maximum refresh, and each charge that moves the
 * whole-number Energy.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EnergyManager : MonoBehaviour
{
	/// <summary>
	/// Minutes for a full refill from zero, whatever MaxValue is: with a maximum of 20, one unit
	/// arrives every 15 minutes.
	/// </summary>
	private const float energyRefillInMinutes = 300f;
	private const int standardMaxEnergy = 20;
	public static EnergyManager Instance;
	private static Dictionary<EAsteroidType, SortedList<int, int>> Costs;

	public delegate void EnergyChanged();

	/// <summary>
	/// Fractional energy; Energy truncates it, so 7.9 reads as 7 while TryUse and the exact
	/// progress values see 7.9.
	/// </summary>
	private float value;
	private int maxEnergy;

	private EnergyChanged dg;

	public event EnergyChanged OnEnergyChanged
	{
		add
		{
			dg += value;
		}
		remove
		{
			dg -= value;
		}
	}

	void Awake()
	{
		Instance = this;
		// The maximum must be set before the saved or default value and the offline refill,
		// because both are bounded by MaxValue.
		RefreshMaxEnergy();

		if (PlayerPrefs.HasKey("Energy"))
		{
			value = PlayerPrefs.GetFloat("Energy");
		}
		else
		{
			value = MaxValue;
		}
		RestoreEnergyFromLastPlayed();
		// Keys are the starting level of each cost step and must stay sorted. Any asteroid type
		// missing here (other than Test and Comet, which are free) throws in GetCost.
		Costs = new Dictionary<EAsteroidType, SortedList<int, int>>
		{
			{EAsteroidType.Test, new SortedList<int, int>(){{0, 0}}},
			{ EAsteroidType.TheWall, new SortedList<int, int> { {15,2}, {30,3} ,{45,4}, { 61,5} } },
			{ EAsteroidType.InnerNebula, new SortedList<int, int> { {15,3}, { 30, 4 },{ 45, 5 }, { 51, 6 } } },
			{ EAsteroidType.RedCrescent, new SortedList<int, int> { {10,4}, { 20, 5 },{ 30, 6 }, { 41, 7 } } },
			{ EAsteroidType.TempleManor, new SortedList<int, int> { {10,5}, { 20, 6 },{ 31, 7 } } }
		};
	}

	public int Energy
	{
		get
		{
			return (int)value;
		}
	}

	public int MaxValue
	{
		get
		{
			return maxEnergy;
		}
	}

	public int MissingEnergy
	{
		get
		{
			return MaxValue - Energy;
		}
	}

	public void RefreshMaxEnergy()
	{
		maxEnergy = standardMaxEnergy;
		if (UnlockManager.Instance.IsResearchUnlocked(EResearchType.Energy))
		{
			maxEnergy += ResearchConfigManager.Instance.GetActiveConfig (EResearchType.Energy).Value1;
		}
		if(dg != null)
		{
			dg();
		}
	}

	public static int GetCost(EAsteroidType asteroidType, int level)
	{
		if (asteroidType == EAsteroidType.Test || asteroidType == EAsteroidType.Comet)
		{
			return 0;
		}
		int index = 0;
		// Advances past every key the level has reached, stopping on the last key: for TheWall,
		// level 14 costs 2, level 15 costs 3 and level 100 costs 5.
		while (index + 1 < Costs[asteroidType].Keys.Count && level >= Costs[asteroidType].Keys[index])
		{
			index++;
		}
		return Costs[asteroidType][Costs[asteroidType].Keys[index]];
	}

	public bool CanAddEnergy(int amount)
	{
		return Energy + amount <= MaxValue;
	}

	public void OnApplicationPause(bool pause)
	{
		if (pause)
		{
			SaveData();
		} else
		{
			RestoreEnergyFromLastPlayed();
		}
	}
	
	public void OnApplicationQuit()
	{
		SaveData();
	}

	public void OnDestroy()
	{
		SaveData();
	}

	private void SaveData()
	{
		var currentTime = TimeManager.Instance.CurrentTime();
		var referenceTimeUTC = new DateTime().ToUniversalTime();
		// The timestamp is saved as minutes elapsed since DateTime's default value, the same
		// reference RestoreEnergyFromLastPlayed subtracts, so the two compare directly.
		var minutes = (currentTime - referenceTimeUTC).TotalMinutes;
		PlayerPrefs.SetFloat("Energy", value);
		PlayerPrefs.SetString("LastPlayed", minutes.ToString());
	}

	void Update()
	{
		//Charge over time. 20 Energy in 5 hours
		var amount = Time.deltaTime / 60f / energyRefillInMinutes * MaxValue;

		Charge(amount);		
	}

	public void Charge(float amount)
	{
		var oldValue = Energy;
		// Clamping means RefillEnergyComplete's Charge(MaxValue) simply fills the pool and
		// negative amounts stop at zero; listeners hear only when the whole number changes.
		value = Mathf.Clamp(value + amount, 0f, MaxValue);
		if (oldValue != Energy && dg != null)
		{
			dg();
		}
	}

	public void RefillEnergyComplete()
	{
		Charge(MaxValue);
	}

	private void RestoreEnergyFromLastPlayed()
	{
		//Restore Energy that would've been earned if the game would've been running
		if (PlayerPrefs.HasKey("LastPlayed"))
		{
			var minutesString = PlayerPrefs.GetString("LastPlayed");
			var lastTime = Double.Parse(minutesString);
			var currentTime = TimeManager.Instance.CurrentTime();
			double currentTimeInMinutes = (currentTime - new DateTime().ToUniversalTime()).TotalMinutes;
			var diff = currentTimeInMinutes - lastTime;
			// Away time converts at the same rate as Update: 60 minutes away with a maximum of 20
			// adds 60 / 300 * 20 = 4.
			value = Mathf.Min(MaxValue, value + ((float)diff / energyRefillInMinutes) * MaxValue);
			// Credited once: a later restore (e.g. the launch's OnApplicationPause(false)) counts from now.
			SaveData();
			if (dg != null)
			{
				dg();
			}
		}
	}

	public bool TryUse(int cost)
	{
		// Compares the fractional value, so 4.9 energy cannot pay a cost of 5 and the pool never
		// goes below zero here.
		if (value < cost)
		{
			return false;
		}
		value -= cost;
		if (dg != null)
		{
			dg();
		}
		return true;
	}

	public float RelativeValue(bool exactValue)
	{
		if (exactValue)
		{
			return value / MaxValue;
		}
		return Energy / (float)MaxValue;
	}

	public TimeSpan TimeToFullEnergy(bool exactValue)
	{
		if (Energy == MaxValue)
		{
			return new TimeSpan ();
		}
		// With maximum 20 and value 15.5, exact gives (1 - 0.775) * 300 = 67.5 minutes, while the
		// whole-number form gives (1 - 0.75) * 300 = 75 minutes.
		float minutes = (1f - RelativeValue (exactValue)) * energyRefillInMinutes;
		int seconds = (int)(minutes * 60);
		var timeToFullEnergy = new TimeSpan (0,0,seconds);
		return timeToFullEnergy;
	}

	public TimeSpan SecondsToNextEnergy()
	{
		var secondsPerEnergy = energyRefillInMinutes * 60f / MaxValue;
		// Remaining fraction of the current unit: with maximum 20 each unit takes 900 seconds, so
		// value 15.25 leaves 675 seconds, and a whole value gives the full 900, also when energy
		// is full.
		var invertedPartial = 1f - (value % 1);
		var seconds = invertedPartial * secondsPerEnergy;
		return new TimeSpan (0,0,(int)seconds);
	}

	public bool HasFullEnergy
	{
		get
		{
			return Energy == MaxValue;
		}
	}
}
