/*
 * Holds a level's serialized design data together with the player's progress on it. Progress lives
 * in Unity PlayerPrefs under the level's GUID as a fixed-width string. The hazard helpers copy
 * values between a hazard type's static exposed properties and the level's object array whose
 * property name matches that type.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;

[System.Serializable]
public class Level
{
    public Level()
    {
    }
    public static int CurrentVersion = 1;
    public int Version { get; set; }
    public string GUID { get; set; }
    public string LevelName { get; set; }
    public int Health { get; set; }
    public int TimesPlayed { get; set; }
    public int TimesPlayedSuccessful { get; set; }
    public EAsteroidType AsteroidType { get; set; }
    public bool IsUnlocked { get; set; }
    public EWinCondition WinCondition { get; set; }
    public int Moves { get; set; }
    public int Score { get; set; }
    public int PredefinedDiamondCount { get; set; }
    public bool UsePredefinedDiamondCount { get; set; }
	public bool IsEnabledInBuild {get;set;}
    public BlockDataContainer[] BlockData { get; set; }
    public LineBlockerDataContainer[] VerticalLineBlockerData { get; set; }
    public LineBlockerDataContainer[] HorizontalLineBlockerData { get; set; }
    public List<BlockTypeSpawnProbability> SpawnableBlockTypes { get; set; }
    public EHazardType[] HazardTypes { get; set; }
    public BaseObjective[] Objectives { get; set; }
    public object[] RubbleHazard { get; set; }
    public object[] VulcanoHazard { get; set; }
    public object[] MeteorShowerHazard { get; set; }
    public object[] FreezeUpHazard { get; set; }
    public object[] ToxicCloudHazard { get; set; }
    public int[] AdditionalValues { get; set; }

    #region Hazard Helpers
    /// <summary>
    /// Walks the public static properties of the given type that carry ExposeAttribute and are
    /// non-null. It fills them in order from the level's array property named after the type. The
    /// index counts only those properties, so array positions follow that filtered order. If Level
    /// has no matching property, each candidate is skipped.
    /// </summary>
    public static void ReadHazardData(Level level, System.Type type)
    {
        int index = 0;
        foreach (var p in type.GetProperties(System.Reflection.BindingFlags.Static |
            System.Reflection.BindingFlags.Public))
        {
            if (System.Attribute.IsDefined(p, typeof(ExposeAttribute)))
            {
                if (p.GetValue(null, null) != null)
                {
                    var prop = level.GetType().GetProperty(type.Name);
                    if (prop == null)
                        continue;

                    // A missing array or entry sets 0, so no earlier level's value stays.
                    var value = prop.GetValue(level, null) as object[] ?? new object[0];
                    // For example, with a two-entry array and three exposed properties, the third
                    // property gets 0.
                    p.SetValue(null, index < value.Length ? value[index] : 0, null);
                    index++;
                }
            }

        }
    }

    /// <summary>
    /// Mirrors ReadHazardData, using the same filter and the same order. It collects the exposed
    /// values as ints and stores them as the level's array, so a later read assigns them back to
    /// the same properties.
    /// </summary>
    public static void WriteHazardData(Level level, System.Type type)
    {
        int index = 0;
        var props = type.GetProperties(System.Reflection.BindingFlags.Static |
            System.Reflection.BindingFlags.Public);
        List<object> v = new List<object>();

        foreach (var p in props)
        {
            if (System.Attribute.IsDefined(p, typeof(ExposeAttribute)))
            {
                if (p.GetValue(null, null) != null)
                {
                    v.Add((int)p.GetValue(level, null));
                    index++;
                }
            }
        }
        level.GetType().GetProperty(type.ToString()).SetValue(level, v.ToArray(), null);
    }
    #endregion


    /// <summary>
    /// Does nothing when the GUID is null or empty. When a saved entry exists and forceStore is
    /// false, the entry is loaded into the level. Otherwise the current progress is written.
    /// </summary>
    public static void UpdateStoredData(Level level, bool forceStore = false)
    {
        if (level.GUID == null || level.GUID == string.Empty || level.GUID == string.Empty)
        {

        }
        else if (UnityEngine.PlayerPrefs.HasKey(level.GUID.ToString()) && !forceStore)
        {
            var stringValue = UnityEngine.PlayerPrefs.GetString(level.GUID.ToString());
            // The entry reads as one unlock digit, then three digits of plays, then three digits
            // of successes. For example, "1012005" means unlocked, played 12 times, and succeeded
            // 5 times.
            level.IsUnlocked = stringValue.Substring(0, 1) == "1";
            level.TimesPlayed = int.Parse(stringValue.Substring(1, 3));
            level.TimesPlayedSuccessful = int.Parse(stringValue.Substring(4, 3));
        }
        else
        {
            UnityEngine.PlayerPrefs.SetString(level.GUID.ToString(), string.Format("{0:D1}{1:D3}{2:D3}", (level.IsUnlocked) ? 1 : 0, level.TimesPlayed, level.TimesPlayedSuccessful));
        }
    }
    /// <summary>
    /// Returns true when the level was locked before this call. The store is forced so the new
    /// unlocked state overwrites any saved entry, and the tutorial is then told which index was
    /// unlocked.
    /// </summary>
    public static bool Unlock(Level level, int index)
    {
        bool wasUnlocked = !level.IsUnlocked;
        if (level.GUID == string.Empty || level.GUID == string.Empty)
        {
            UnityEngine.Debug.Log("Empty GUID!");
        }
        else
        {
            level.IsUnlocked = true;
            Level.UpdateStoredData(level, true);

            TutorialManager.Instance.TryExecuteGameAction(EGameAction.AsteroidUnlock, new object[] { index });
        }
        return wasUnlocked;
    }
    /// <summary>
    /// Returns false when no level is registered under the index.
    /// </summary>
    public static bool Unlock(int index)
    {
        return BaseGrid.Levels.ContainsKey(index) ? Unlock(BaseGrid.Levels[index], index) : false;
    }
    public static bool IsCurrentVersion(Level level)
    {
        return CurrentVersion == level.Version;
    }
    /// <summary>
    /// Forcing the store makes the cleared values replace the saved entry instead of being reloaded
    /// from it.
    /// </summary>
    public static void Reset(Level level)
    {
        level.TimesPlayed = 0;
        level.TimesPlayedSuccessful = 0;
        level.IsUnlocked = false;
        Level.UpdateStoredData(level, true);
    }
}
