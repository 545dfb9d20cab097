namespace ALSARO.WebControls.Navigation
{
	/// <summary>
	/// Div tag style, classic horizontal/vertical or freestyle drag&amp;drop
	/// </summary>
	public enum ASPnetMenuStyle
	{
		/// <summary>
		/// Only ClassicHorizontal and FreeStyle change how items expand.
		/// </summary>
		ClassicHorizontal,
		ClassicVertical,
		FreeStyle
	}
}
