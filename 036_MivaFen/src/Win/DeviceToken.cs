/*
 * Declares pairs of integer constants, each a start code point followed by the inclusive end of
 * the same Unicode range, for other code to test characters against.
 */
namespace MivaFen.Win
{
	/// <summary>
	/// Character ranges for Unicode support.
	/// </summary>
	internal class DeviceToken
	{
		internal const int versionAvailable = 0x4E00;
		internal const int generator = 0x9FFF;

		internal const int parentCaption = 0x3400;
		internal const int handlerEnabled = 0x4DBF;

		/// <summary>
		/// From here on every range lies above 0xFFFF, beyond what one UTF-16 char can hold, so a
		/// test against these pairs needs a full code point, such as one rebuilt from a surrogate
		/// pair.
		/// </summary>
		internal const int urlInitialized = 0x00020000;
		internal const int colorDisposed = 0x0002A6DF;

		internal const int dataInitialized = 0x0002A700;
		internal const int firstAddress = 0x0002B739;

		internal const int urlPosition = 0x0002B740;
		internal const int nameCollection = 0x0002B81D;

		internal const int pathPosition = 0x0002B820;
		internal const int urlToken = 0x0002CEA1;

		internal const int childId = 0x0002CEB0;
		internal const int lastHandler = 0x0002EBE0;

		internal const int nameHandle = 0x0002EBF0;
		internal const int fontHeader = 0x0002EE5D;

		internal const int fontHandle = 0x00030000;
		internal const int currentVariable = 0x0003134A;

		internal const int generatorHeader = 0x00031350;
		internal const int pathLength = 0x000323AF;
    }
}
