/*
 * Extends the base point with integer flags and a link to the next node in a chain.
 */
namespace MivaFen.Render.Mono
{
	internal class ComponentTable : AssemblyDictionary
	{
		internal int syncObjectEnabled;

		internal ComponentTable pathCache;

		internal ComponentTable(double x, double y, int flags)
			: base(x, y)
		{
			syncObjectEnabled = flags;
		}
	}
}
