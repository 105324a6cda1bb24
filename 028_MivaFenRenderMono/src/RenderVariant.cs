/*
 * Defines an int-backed enum of three variants valued 0, 1 and 2.
 */
namespace MivaFen.Render.Mono
{
	internal enum RenderVariant
	{
		Variant0,
		Variant1,
		Variant2,
	}
}
