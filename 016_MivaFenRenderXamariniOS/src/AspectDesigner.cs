/*
 * Holds plain mutable state as internal fields with no behavior of its own; other code reads and
 * writes them directly.
 */
using Foundation;
using UIKit;

namespace MivaFen.Render.Xamarin.iOS
{
	/// <summary>
	/// INTERNAL. DO NOT USE.
	/// </summary>
	internal class AspectDesigner
	{
		
		internal double[] uriCollection;
		internal double[] containerCache;
		internal double[] filterInitialized;
		internal double[] nextVersion;
		internal double addressMap;
		internal int filterID;
		internal int childSession;
		internal int variableLength;
		/// <summary>
		/// Only these int counters are set to zero explicitly; the other fields take their type
		/// defaults, so the arrays are null until assigned.
		/// </summary>
		internal int idCache = 0;
		internal double[] syncObjectHandle;
		internal double[] messageInitialized;
		internal double cancelInstance;
		internal double containerHandle;
		internal int queryInstance = 0;
		internal int lineID = 0;
		internal double nextPropStore;
		internal int versionCache;
		internal uint timerLength;
		internal int dataToken = 0;
		internal int rootVersion = 0;
	}
}
