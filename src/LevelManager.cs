/*
 * Rebuilds BaseGrid.Levels from the XML level files stored under Resources for one asteroid type,
 * keyed by level number. The steps run in order: optionally clear asteroids, reset the dictionary,
 * deserialize each file, optionally spawn asteroids for the highest level found, record the type,
 * and reinitialize line blockers. Gaps in the numbering are filled with empty Level objects.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using System.Xml.Serialization;
using System.IO;

public class LevelManager : MonoBehaviour {

	public Dictionary<int, int[]> CreditConversionRate = new Dictionary<int, int[]>() {
		{1, new int[]{10, 40, 4, 16}},
		{2, new int[]{11, 42, 4, 17}},
		{3, new int[]{12, 44, 5, 18}},
		{4, new int[]{13, 46, 5, 18}},
		{5, new int[]{14, 48, 6, 19}},
		{6, new int[]{15, 50, 6, 20}},
		{7, new int[]{16, 52, 7, 21}},
		{8, new int[]{17, 54, 7, 22}},
		{9, new int[]{18, 56, 8, 22}},
		{10,new int[]{19, 58, 8, 23}},
	};
	
	public EAsteroidType AsteroidType;
	public bool SpawnAsteroids = true;
	public bool ClearAsteroids = true;

    public static EAsteroidType LastLoadedAsteroidType { get; private set; }

	void Start () {
        LoadLevels (AsteroidType, SpawnAsteroids, ClearAsteroids);
	}

	/// <summary>
	/// Static, so it can be called without an instance. Start calls it with the inspector fields.
	/// </summary>
	public static void LoadLevels(EAsteroidType asteroidType, bool spawnAsteroids, bool clearAsteroids){
        if (clearAsteroids) { AsteroidManager.Instance.ClearAsteroids(); }

        if (BaseGrid.Levels == null) {
            BaseGrid.Levels = new SortedDictionary<int, Level>();
        } else {
            BaseGrid.Levels.Clear();
        }

        XmlSerializer deserializer = new XmlSerializer(typeof(Level));
        Level deserialized = null;
        int levelIndex = 0;
        int levelCount = 0;
        int highestLevelIndex = 0;
        
        // The folder name is the enum's integer value padded to two digits, a space, then the enum
        // name; a value of 3 becomes "03 " followed by the name.
        string asteroidTypeFolderName = String.Format("{0:D2} {1}", (int)asteroidType, asteroidType.ToString());
        var textAssets = Resources.LoadAll<TextAsset>("Levels/" + asteroidTypeFolderName);
        
        foreach (TextAsset textAsset in textAssets) {
            //Extract last three digits out of level file name. 
            levelIndex = int.Parse(textAsset.name.Substring(textAsset.name.Length - 3));
            // The level number is read from the last three characters of the asset name: "x012"
            // gives 12. A name shorter than three characters, or one not ending in digits, throws.
            highestLevelIndex = levelIndex > highestLevelIndex ? levelIndex : highestLevelIndex;

            using (StringReader reader = new StringReader(textAsset.text)) {
                deserialized = deserializer.Deserialize(reader) as Level;
            }
            // Test to look if level exists;
            // If not, please get outa here :P

            if (deserialized != null) {
                //Fill unused levels with no unlockable content;

                while (levelCount < levelIndex - 1) {
                    // levelCount holds the previous file's number, so each missing number in
                    // between gets a placeholder. After level 3, loading level 6 adds empty levels
                    // 4 and 5.
                    levelCount++;  
                    if (!BaseGrid.Levels.ContainsKey (levelCount)) {
                        BaseGrid.Levels.Add (levelCount, new Level());
                    }
                }

                // Level 1 is always marked unlocked, whatever its file says.
                if (levelIndex == 1){
                    deserialized.IsUnlocked = true;
                }

                Level.UpdateStoredData(deserialized, false);

                // The first entry stored for a number is kept, and a later one with the same
                // number is not added.
                if (!BaseGrid.Levels.ContainsKey (levelIndex)) {
                    BaseGrid.Levels.Add (levelIndex, deserialized);
                }
            }

            // This runs even when deserialization returned null, so the next gap fill starts after
            // this number.
            levelCount = levelIndex;
        }

        // highestLevelIndex stays 0 when the folder has no assets.
        if (spawnAsteroids) { AsteroidManager.Instance.SpawnAsteroids(highestLevelIndex); }
        LastLoadedAsteroidType = asteroidType;
        //Initze LineBlocker objects again
        BaseLineBlocker.Initialize();
	}
}
