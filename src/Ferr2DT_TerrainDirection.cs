/// <summary>
/// The side of a terrain that a segment description applies to.
/// </summary>
public enum Ferr2DT_TerrainDirection
{
	Top
}
