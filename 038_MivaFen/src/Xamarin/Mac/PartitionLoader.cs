/*
 * Holds static lookup data only: two string tables filled from MemoryContext.AttachToolbar, plus
 * integer constants. The tables are built once, when the type is first initialized. An exception
 * thrown by AttachToolbar at that point surfaces as a TypeInitializationException on first use of
 * the type.
 */
using MivaFen;

namespace MivaFen.Xamarin.Mac
{
	internal class PartitionLoader
	{
		/// <summary>
		/// Twenty-five entries whose arguments rise in steps of 9, so entry i uses argument 83069 +
		/// 9 * i.
		/// </summary>
		internal static string[] parentPropStore = new string[]
		{
			MemoryContext.AttachToolbar(83069),
			MemoryContext.AttachToolbar(83078),
			MemoryContext.AttachToolbar(83087),
			MemoryContext.AttachToolbar(83096),
			MemoryContext.AttachToolbar(83105),
			MemoryContext.AttachToolbar(83114),
			MemoryContext.AttachToolbar(83123),
			MemoryContext.AttachToolbar(83132),
			MemoryContext.AttachToolbar(83141),
			MemoryContext.AttachToolbar(83150),
			MemoryContext.AttachToolbar(83159),
			MemoryContext.AttachToolbar(83168),
			MemoryContext.AttachToolbar(83177),
			MemoryContext.AttachToolbar(83186),
			MemoryContext.AttachToolbar(83195),
			MemoryContext.AttachToolbar(83204),
			MemoryContext.AttachToolbar(83213),
			MemoryContext.AttachToolbar(83222),
			MemoryContext.AttachToolbar(83231),
			MemoryContext.AttachToolbar(83240),
			MemoryContext.AttachToolbar(83249),
			MemoryContext.AttachToolbar(83258),
			MemoryContext.AttachToolbar(83267),
			MemoryContext.AttachToolbar(83276),
			MemoryContext.AttachToolbar(83285)
		};

		/// <summary>
		/// Also twenty-five entries, so any index valid in parentPropStore is valid here too. Its
		/// first two entries use the same arguments as parentPropStore's first two.
		/// </summary>
		internal static string[] valuesAvailable = new string[]
		{
			MemoryContext.AttachToolbar(83069),
			MemoryContext.AttachToolbar(83078),
			MemoryContext.AttachToolbar(33841),
			MemoryContext.AttachToolbar(83294),
			MemoryContext.AttachToolbar(83299),
			MemoryContext.AttachToolbar(83302),
			MemoryContext.AttachToolbar(83307),
			MemoryContext.AttachToolbar(81819),
			MemoryContext.AttachToolbar(83312),
			MemoryContext.AttachToolbar(81779),
			MemoryContext.AttachToolbar(12252),
			MemoryContext.AttachToolbar(81899),
			MemoryContext.AttachToolbar(83317),
			MemoryContext.AttachToolbar(83322),
			MemoryContext.AttachToolbar(83327),
			MemoryContext.AttachToolbar(83334),
			MemoryContext.AttachToolbar(83339),
			MemoryContext.AttachToolbar(83346),
			MemoryContext.AttachToolbar(83353),
			MemoryContext.AttachToolbar(83360),
			MemoryContext.AttachToolbar(83367),
			MemoryContext.AttachToolbar(83374),
			MemoryContext.AttachToolbar(83381),
			MemoryContext.AttachToolbar(83388),
			MemoryContext.AttachToolbar(83395)
		};

		/// <summary>
		/// previousFilter and lockHandle share the value -1.
		/// </summary>
		internal const int previousFilter = -1;

		internal const int firstValues = 63;

		internal const int lockHandle = -1;

		internal const int nextPath = 61;

		internal const int childManager = 125;

		internal const int variableDisposed = 8205;

		internal const int urlPosition = 8204;
	}
}
