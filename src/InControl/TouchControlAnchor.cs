namespace InControl
{
	/// <summary>Touch control anchor definition.</summary>
	public enum TouchControlAnchor
	{
		/// <summary>Anchor to the top left corner</summary>
		TopLeft,
		
		/// <summary>Anchor to the left side</summary>
		CenterLeft,
		
		/// <summary>Anchor to the bottom left corner</summary>
		BottomLeft,
		
		/// <summary>Anchor to the top side</summary>
		TopCenter,
		
		/// <summary>Anchor to the center</summary>
		Center,
		
		/// <summary>Anchor to the bottom side</summary>
		BottomCenter,
		
		/// <summary>Anchor to the top right corner</summary>
		TopRight,
		
		/// <summary>Anchor to the right side</summary>
		CenterRight,
		
		/// <summary>Anchor to the bottom right corner</summary>
		BottomRight
	}
}
