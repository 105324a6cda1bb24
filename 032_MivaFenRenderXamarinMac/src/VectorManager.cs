/*
 * A plain holder of arrays, doubles and integer counters exposed as internal fields, with an empty
 * constructor. It performs no work of its own, so every value is set and read by the code that
 * uses it.
 */
using MivaFen.Graphics;
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class VectorManager
	{
		internal double[] activeWindow;
		internal double[] optionsAvailable;
		internal double[] handler;
		internal double[] valuesCache;
		internal double messageEnabled;
		internal int containerID;
		internal int syncObjectAvailable;
		internal int outputToken;
		internal int firstLine;
		internal double[] captionSet;
		internal double[] containerDisposed;
		internal double parentUri;
		internal double line;
		internal int syncObjectHeader;
		internal int versionMap;
		internal double nextNames;
		internal int lockAvailable;
		internal uint lockEnabled;
		internal int activeOptions;
		internal int childCancel;

		internal VectorManager()
		{
		}
	}
}
