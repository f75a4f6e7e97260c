namespace InControl
{
	/// <summary>
	/// Defines control shape.
	/// </summary>
	public enum TouchSpriteShape
	{
		/// <summary>
		/// Shape should be oval.
		/// </summary>
		Oval,
		
		/// <summary>
		/// Shape should be rectangular.
		/// </summary>
		Rectangle
	}
}
