/// <summary>
/// Layer states of an asteroid, from none through outer, inner and core to destroyed.
/// </summary>
public enum EAsteroidLayerState
{
	None,
    LayerOuter,
    LayerInner,
    LayerCore,
    Destroyed,
}
