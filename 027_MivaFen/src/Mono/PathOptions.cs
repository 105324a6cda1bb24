/*
 * Declares part of a partial options class whose public parameterless constructor does nothing.
 */
namespace MivaFen.Mono
{
	internal partial class PathOptions
	{
		public PathOptions()
		{
		}
	}
}
