/*
 * Holds four int and four double public fields with no behavior; the class and each field are
 * hidden from editor member lists through EditorBrowsable(Never), yet stay fully public.
 */
using System.ComponentModel;

namespace MivaFen.Inspector
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class AddinSerializer
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int lineAvailable;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int managerInitialized;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int activeMessage;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int lastPropStore;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public double childVariable;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public double messageCollection;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public double activeManager;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public double addressAvailable;
	}
}
