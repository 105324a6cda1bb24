/*
 * Declares ten pairs of integer constants, each pair a lower and a higher value. The first pair
 * sits above the second, and from the second pair on each pair starts above the previous one's
 * end, with no two pairs overlapping.
 */
namespace MivaFen.Xamarin.Android
{
	internal class ConfigInfo
	{
		/// <summary>
		/// Pairs are declared adjacent and separated by blank lines, so each constant's partner is
		/// the next or previous line.
		/// </summary>
		internal const int versionCache = 0x4E00;
		internal const int rootContainer = 0x9FFF;

		internal const int containerCache = 0x3400;
		internal const int cancelEnabled = 0x4DBF;

		internal const int outputList = 0x20000;
		internal const int activeCancel = 0x2A6DF;

		internal const int optionsMap = 0x2A700;
		internal const int reasonHeader = 0x2B739;

		internal const int pathEnabled = 0x2B740;
		internal const int lastName = 0x2B81D;

		internal const int parentValues = 0x2B820;
		internal const int nextOptions = 0x2CEA1;

		internal const int nextManager = 0x2CEB0;
		internal const int messageCount = 0x2EBE0;

		internal const int lastGenerator = 0x2EBF0;
		internal const int address = 0x2EE5D;

		internal const int nodeID = 0x30000;
		internal const int colorAvailable = 0x3134A;

		internal const int generatorEnabled = 0x31350;
		internal const int namePosition = 0x323AF;

		public ConfigInfo()
		{
		}
	}
}
