/*
 * Mutable holder of five double fields, each zero until assigned.
 */
namespace MivaFen.Render.Mono
{
	internal class MethodSet
	{
		internal double fontMap;

		internal double namesMap;

		internal double pathPosition;

		internal double filterDisposed;

		internal double previousOutput;
	}
}
