/// <summary>
/// Languages the game can use, with Auto first as value zero.
/// </summary>
public enum ELanguage
{
    Auto,
    English,
    French,
    Polish,
    Italian,
    German,
    Spanish,
    Portuguese,
    Russian,
    Korean,
    Japanese,
    SimplifiedChinese,
    ID,
}
