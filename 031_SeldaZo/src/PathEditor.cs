/*
 * Base type whose two virtual methods do nothing, with CloneView returning 0.
 */
namespace SeldaZo
{
	internal class PathEditor
	{
		public PathEditor() { }

		internal virtual int CloneView(ref double uriInitialized, ref double generatorDisposed) { return 0; }
		internal virtual void IncreaseFile(int uriInitialized) { }
	}
}
