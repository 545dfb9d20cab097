/*
 * Enumerates the effect names a menu can select, from None to Random.
 */
namespace ALSARO.WebControls.Navigation
{
	public enum ASPnetMenuEffect
	{
		None,
		Fade,
		Inset,
		Pixelate,
		StretchLeftRight,
		StretchTopDown,
		Dissolve,
		SquareIris,
		Random
	}
}
