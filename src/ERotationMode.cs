/// <summary>
/// Whether an object is rotated by hand or turns by itself.
/// </summary>
public enum ERotationMode
{
    Manual,
    Auto,
}
