namespace ALSARO.WebControls.Navigation
{
	/// <summary>
	/// Alignment of the menu div tag
	/// </summary>
	public enum ASPnetMenuAlignment
	{
		/// <summary>
		/// No alignment applied to the div.
		/// </summary>
		None,
		TopLeft,
		TopMiddle,
		TopRight,
		BottomLeft,
		BottomMiddle,
		BottomRight
	}
}
