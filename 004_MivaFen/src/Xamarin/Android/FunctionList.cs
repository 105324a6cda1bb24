/*
 * Holds a set of assembly-visible numeric fields of fixed widths, plus one byte array, with no
 * behaviour of its own; code that uses them reads and writes the fields directly.
 */
namespace MivaFen.Xamarin.Android
{
	internal class FunctionList
	{
		internal ushort versionCache;
		internal ulong currentHandler;
		/// <summary>
		/// This is the only reference-typed field, and it is null until a caller assigns an array.
		/// </summary>
		internal byte[] activeTimer;
		/// <summary>
		/// Value ranges follow the field types: a ushort holds 0 to 65535 and a byte holds 0 to
		/// 255.
		/// </summary>
		internal ushort optionsCount;
		internal ushort sessionSet;
		internal ushort nodeCache;
		internal ushort lastWrapper;
		internal ushort lineDisposed;
		internal ushort containerPosition;
		internal ushort messageHandle;
		internal byte rootCancel;
		internal byte rootReason;
		internal byte currentCategory;
		internal ushort previousTimer;
		internal byte idPosition;
		internal ushort windowPosition;
		internal ushort valuesHeader;
		internal byte windowList;
		internal ushort optionsDisposed;
		internal ushort pathToken;
		internal byte userDataDisposed;
		internal byte parentFont;
		internal byte lockLength;
		internal byte childOutput;
		internal ushort categoryCache;
		internal ulong uriSet;
		internal ulong previousValues;
		internal ulong logLength;
		internal ulong captionSet;
		internal ushort managerPosition;
		internal ulong propStoreCollection;
		internal ulong lastPropStore;
		internal ulong categoryID;
		internal ulong nodeList;
		internal ulong rootUrl;
		internal ulong childMessage;
		public FunctionList()
		{
		}
	}
}
