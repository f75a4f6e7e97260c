namespace InControl
{
	/// <summary>
	/// Touch control unit type definition.
	/// Used to indicate how coordinates and sizes are interpreted.
	/// </summary>
	public enum TouchUnitType
	{
		/// <summary>
		/// Unit type is a percentage of the orthographic camera size.
		/// </summary>
		Percent,
		
		/// <summary>
		/// Unit type is a value in pixels.
		/// </summary>
		Pixels
	}
}
