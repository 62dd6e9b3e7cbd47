/// <summary>
/// Converts resource amounts, credits and energy time into hard currency through three Conversion
/// tables, each a series of input bands paired with output bands. Init builds the tables lazily on
/// the first call of any converter, guarded by a static flag.
/// </summary>
public class ResourceConverter {
    private static Conversion resourceConversion;
    private static Conversion creditsConversion;
    private static Conversion energyConversion;

    private static bool initialized = false;
    
    private static void Init()
    {
        initialized = true;
        resourceConversion = new Conversion();
        // Each entry pairs an input band with the output band it maps onto; the bands here run one
        // after another from 1 to 10000.
        resourceConversion.Push(new Range(1f, 10f), new Range(4f, 20f));
        resourceConversion.Push(new Range(10f, 100f), new Range(20f, 100f));
        resourceConversion.Push(new Range(100f, 1000f), new Range(100f, 500f));
        resourceConversion.Push(new Range(1000f, 10000f), new Range(500f, 2500f));

        creditsConversion = new Conversion();
        creditsConversion.Push(new Range(0f, 10f), new Range(1f, 1f));
        creditsConversion.Push(new Range(10f, 100f), new Range(1f, 5f));
        creditsConversion.Push(new Range(100f, 1000f), new Range(5f, 25f));
        creditsConversion.Push(new Range(1000f, 10000f), new Range(25f, 125f));
        creditsConversion.Push(new Range(10000f, 100000f), new Range(125f, 600f));
        creditsConversion.Push(new Range(100000f, 1000000f), new Range(600f, 3000f));

        energyConversion = new Conversion();
        // Input is in seconds, so the bands end at 30 seconds, one minute, one hour and one day,
        // and the first band has the single output 1.
        energyConversion.Push(new Range(0f, 30f), new Range(1f, 1f));
        energyConversion.Push(new Range(30f, 60f), new Range(1f, 2f));
        energyConversion.Push(new Range(60f, 3600f), new Range(2f, 50f));
        energyConversion.Push(new Range(3600f, 86400f), new Range(50f, 650f));
    }

    public static int ResourceToHardCurrency(int value)
    {
        if (!initialized) Init();

        return resourceConversion.CalculateConversion(value);
    }
	
    public static int CreditsToHardCurrency(int value)
    {
        if (!initialized) Init();

        return creditsConversion.CalculateConversion(value);
    }

    public static int EnergyInSecondsToHardCurrency(int value)
    {
		// Zero seconds costs nothing and returns before the tables are even built.
		if( value == 0)
			return 0;
		
        if (!initialized) Init();

        return energyConversion.CalculateConversion(value);
    }
}
