/*
 * Holds int constants in a static class so they can serve in constant expressions and switch
 * labels; valuesEnabled and optionsCollection both equal 15, and three constants are negative.
 */
#region Namespaces


#endregion // Namespaces

namespace MivaFen.Wpf
{
	internal static class OptionsTable
	{
		internal const int valuesEnabled = 15;
		internal const int optionsCollection = 15;
		internal const int currentMessage = 0;
		internal const int currentLog = 1;
		internal const int firstId = 2;
		internal const int parentFilter = -2;
		internal const int colorHandle = -3;
		internal const int fontInitialized = -5;
		internal const int activeCategory = 16384;
		internal const int syncObject = 1024;
	}
}
