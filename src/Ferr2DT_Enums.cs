/// <summary>
/// Values are implicit from 0 in declaration order; inserting one renumbers every later value.
/// </summary>
public enum Ferr2DT_FillMode
{
    Closed,
    Skirt,
    None,
    InvertedClosed,

	/// <summary>
	/// Fills the terrain with an open polygon face.
	/// </summary>
	FillOnlyClosed,

	/// <summary>
	/// Fills the terrain with a skirt polygon face.
	/// Every other edge vertex fills down into an abstracted edge of the terrain object.
	/// The edges of the collider are always the lowest points in the fill, bounds-wise.
	/// </summary>
	FillOnlySkirt
}


/// <summary>
/// Represents the direction of a terrain in world space.
/// </summary>
public enum Ferr2DT_TerrainDirection
{
	// don't reorder these or break their implicit enumeration; they're being used in arrays in various places.
	Top		= 0,
	Left	= 1,
	Right	= 2,
	Bottom	= 3,

	// just means none
	None	= 100,
}
