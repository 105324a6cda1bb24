/*
 * Keeps the ActionManager given at construction, exposed read-only, plus one untyped object slot
 * that callers can read or replace at any time.
 */
namespace MivaFen.View.Wpf
{
	class ProjectQueue
	{
		protected ActionManager keywordsDisposed;
		protected object filterID;

		internal ProjectQueue(ActionManager parent)
		{
			keywordsDisposed = parent;
		}

		internal ActionManager ExtractReference
		{
			get { return keywordsDisposed; }
		}

		internal object ProcessMemory
		{
			get { return filterID; }
			set { filterID = value; }
		}
	}
}
