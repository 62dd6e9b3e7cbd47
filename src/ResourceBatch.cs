/// <summary>
/// Pairs a resource with an energy amount; only Empty sets IsEmpty, so a default(ResourceBatch)
/// reads as non-empty with a null resource and zero energy.
/// </summary>
public struct ResourceBatch
{
    public ResourceBatch(IResource resource, float energy) : this()
    {
        Resource = resource;
        Energy = energy;
        IsEmpty = false;
    }

    public float Energy { get; private set; }
    public IResource Resource { get; private set; }
    public bool IsEmpty { get; private set; }

    public static ResourceBatch Empty
    {
        get
        {
            return new ResourceBatch { IsEmpty = true };
        }
    }
}
