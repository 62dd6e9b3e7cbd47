/*
 * Keeps a score list in memory and persists five name and score slots in PlayerPrefs. Update
 * reloads the slots and writes them straight back. Add inserts a score in descending order and
 * keeps at most ten.
 */
using System.Collections.Generic;
using UnityEngine;


public class Leaderboard {
	public static string PlayerName = "Player";

	public static List<LeaderboardEntry> Content { get; protected set; }

	private static string directory;
	private static int maxEntries = 10;

	public static void Update()
	{
		// Import always returns true, so the empty fallback list is never kept, and the re-export
		// writes defaults for any missing keys.
		if(!Leaderboard.Import()) Leaderboard.Content = new List<LeaderboardEntry>();
		Leaderboard.Export();
	}

	public static void Add(string name, int points)
	{
        Leaderboard.Content.Add(new LeaderboardEntry(name, points));
		// Highest first, so a new score takes its rank in the five that Export writes.
		Leaderboard.Content.Sort((a, b) => b.Points.CompareTo(a.Points));

		// The last (lowest) entry is trimmed.
		if(Leaderboard.Content.Count > Leaderboard.maxEntries)
			Leaderboard.Content.RemoveAt(Leaderboard.Content.Count-1);
	}

	public static bool Import()
	{
		string name = "Leaderboard";

        // Each of the five slots yields an entry, using "unknown" and 0 when its keys are missing.
        Content = new List<LeaderboardEntry>();
       
        for(int i=0;i<5;i++){
            string currentName = PlayerPrefs.HasKey(name+"_Name_"+i) ? PlayerPrefs.GetString(name+"_Name_"+i) : "unknown";
            int points = PlayerPrefs.HasKey(name+"_Value_"+i) ? PlayerPrefs.GetInt(name+"_Value_"+i) : 0;
            Content.Add (new LeaderboardEntry(currentName, points));
        }
        
        return true;
    }

	/// <summary>
	/// Export reads Content[0] to Content[4], so Content needs at least five entries, as Import
	/// provides.
	/// </summary>
	public static void Export() {
        string name = "Leaderboard";
        for(int i=0;i<5;i++){
            PlayerPrefs.SetString(name+"_Name_"+i,Leaderboard.Content[i].Name);
            PlayerPrefs.SetInt(name+"_Value_"+i,Leaderboard.Content[i].Points);
        }
        PlayerPrefs.Save();
    }
}

public class StoredLeaderboard {
	public StoredLeaderboard(){}

	public StoredLeaderboard(List<LeaderboardEntry> entries){
		this.Entries = entries;
	}

	public List<LeaderboardEntry> Entries { get; set; }
}

public class LeaderboardEntry {
    public LeaderboardEntry() : base() {}
    
	public LeaderboardEntry(string name, int points){
		this.Name = name;
		this.Points = points;
	}

	public string Name { get; set; }
	public int Points { get; set; }
}
