/*
 * Holds integer flag constants: zero, then the eight single-bit values from 1 to 0x80.
 */
namespace MivaFen.Xamarin.Android
{
	class PaneScope
	{
		internal const int versionCache = 0;

		internal const int rootContainer = 1;

		internal const int containerCache = 2;

		internal const int cancelEnabled = 4;

		internal const int outputList = 8;

		internal const int activeCancel = 0x10;

		internal const int optionsMap = 0x20;

		internal const int reasonHeader = 0x40;

		internal const int pathEnabled = 0x80;

		/// <summary>
		/// 0xFF sets all eight bits above.
		/// </summary>
		internal const int lastName = 0xFF;
	}
}
