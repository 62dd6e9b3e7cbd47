/// <summary>
/// Per-level tally of rewards gained, one integer counter per kind.
/// </summary>
public class LevelResourceStorage
{
    public int Energy { get; set; }
    public int Credits { get; set; }
    public int Diamonds { get; set; }
    public int Score { get; set; }
    public int RareMaterials { get; set; }
}
