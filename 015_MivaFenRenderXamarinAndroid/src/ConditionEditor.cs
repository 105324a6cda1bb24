/*
 * Holds internal state in assembly-visible fields only: six double arrays, four doubles, nine ints
 * and one uint, with no methods beyond an empty constructor.
 */
using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.Android
{
	internal class ConditionEditor
	{
		internal double[] handlerID;
		internal double[] wrapperHandle;
		internal double[] previousReason;
		internal double[] fontHeader;
		internal double pathCount;

		internal int idPosition;
		internal int activeOptions;
		internal int sessionDisposed;
		internal int keywordsSet;

		internal double[] dataList;
		internal double[] filterToken;
		internal double childReason;
		internal double versionSet;

		internal int handlerAvailable;
		internal int activeReason;
		internal double messageID;
		internal int dataCount;

		internal uint previousSession;
		internal int sessionList;
		internal int addressEnabled;

		/// <summary>
		/// Sets nothing, so every array stays null and every number zero until a caller assigns it.
		/// </summary>
		internal ConditionEditor()
		{
		}
	}
}
