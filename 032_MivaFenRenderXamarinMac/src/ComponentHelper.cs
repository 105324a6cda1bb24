/*
 * Declares a bag of mutable fields that other code in the assembly reads and writes directly:
 * several double arrays, doubles, ints and one uint, with no methods and no checks tying them
 * together.
 */
namespace MivaFen.Render.Xamarin.Mac
{
	/// <summary>
	/// The constructor assigns nothing, so every array field starts null and every number starts at
	/// zero. Callers must allocate the arrays before indexing them, and nothing here keeps the
	/// array lengths consistent with the int fields.
	/// </summary>
	internal class ComponentHelper
	{
		/// <summary>
		/// The last
		/// </summary>
		internal double[]		lineInstance;

		/// <summary>
		/// The point2
		/// </summary>
		internal double[]		sessionMap;

		/// <summary>
		/// The point3
		/// </summary>
		internal double[]		versionInitialized;

		/// <summary>
		/// The current
		/// </summary>
		internal double[]		messageLength;

		/// <summary>
		/// The current x
		/// </summary>
		internal double         uriCount;

		/// <summary>
		/// The current i
		/// </summary>
		internal int 			firstCancel;

		/// <summary>
		/// The last x
		/// </summary>
		internal int			logInstance;

		/// <summary>
		/// The legth
		/// </summary>
		internal int			timerMap;

		/// <summary>
		/// The current bounds
		/// </summary>
		internal int 			propStoreCollection;

		/// <summary>
		/// The last fp
		/// </summary>
		internal double[]		managerAvailable;

		/// <summary>
		/// The previous fp
		/// </summary>
		internal double[]		nodeID;

		/// <summary>
		/// The current fp
		/// </summary>
		internal double			childFilter;

		/// <summary>
		/// The normal
		/// </summary>
		internal double			dataID;

		/// <summary>
		/// The true normal
		/// </summary>
		internal int			filterHandle;

		/// <summary>
		/// The control
		/// </summary>
		internal int			syncObjectEnabled;

		/// <summary>
		/// The present normal
		/// </summary>
		internal double			query;

		/// <summary>
		/// The part
		/// </summary>
		internal int			firstData;

		/// <summary>
		/// The triangle count
		/// </summary>
		internal uint			lastColor;

		/// <summary>
		/// The index
		/// </summary>
		internal int 			syncObjectToken;

		/// <summary>
		/// The standard deviation
		/// </summary>
		internal int 			colorCollection;

		/// <summary>
		/// Initializes a new instance of the <see cref="ComponentHelper"/> class.
		/// </summary>
		internal ComponentHelper()
		{
		}
	}
}
