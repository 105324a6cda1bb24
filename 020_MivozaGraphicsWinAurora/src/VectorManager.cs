namespace Mivoza.Graphics.Win.Aurora
{
	/// <summary>
	/// Holds five plain double fields with no behaviour of its own; all start at zero.
	/// </summary>
	class VectorManager
	{
		internal double firstLock;
		public VectorManager()
		{
		}
		internal double currentNames;
		internal double nextPropStore;
		internal double sessionCache;
		internal double userDataCache;
	}
}
