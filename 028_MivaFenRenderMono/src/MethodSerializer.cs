/*
 * Plain data holder whose fields are read and written directly by other code; it has no behaviour
 * beyond an empty constructor.
 */
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Graphics;

namespace MivaFen.Render.Mono
{
	internal class MethodSerializer
	{
		/// <summary>
		/// The constructor sets nothing, so arrays start null and numbers zero until callers assign
		/// them.
		/// </summary>
		internal double[] dataEnabled;
		internal double[] wrapperDisposed;
		internal double[] wrapperHandle;
		internal double[] wrapperList;
		internal double address;
		internal int previousOutput;
		internal int variableID;
		internal int timerList;
		internal int nextName;
		internal double[] fontToken;
		internal double[] nextQuery;
		internal double childMessage;
		internal double activeSyncObject;
		internal int rootCategory;
		internal int previousPath;
		internal double versionHandle;
		internal int filterInstance;
		internal uint lineInitialized;
		internal int managerToken;
		internal int categoryEnabled;

		internal MethodSerializer ()
		{
		}
	}
}
