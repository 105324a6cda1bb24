/*
 * Groups internal fields, several double arrays plus double, int and uint scalars, with no logic;
 * the class itself neither fills nor reads them.
 */
namespace MivaFen.Render.Xamarin.Mac
{
	class ActionSettings
	{
		internal double[] previousFilter;
		internal double[] firstValues;
		internal double[] lockHandle;
		internal double[] nextPath;
		internal double childManager;
		internal int variableDisposed;
		internal int urlPosition;
		internal int parentPropStore;
		internal int valuesAvailable;
		internal double[] lineCache;
		internal double[] syncObjectPosition;
		internal double lockInitialized;
		internal double childVersion;
		internal int currentValues;
		internal int previousNames;
		internal double firstPropStore;
		internal int propStorePosition;
		internal uint activeSession;
		internal int nextCaption;
		internal int containerAvailable;

		/// <summary>
		/// Leaves every field at its default, so each array is null and each number zero until
		/// assigned.
		/// </summary>
		internal ActionSettings()
		{
		}
	}
}
