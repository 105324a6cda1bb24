/*
 * Shared numeric constants. ProcessTree uses pathInitialized (8) as the shift between fixed-point
 * and integer coordinates, and reasonLength (255) as the upper clamp for each colour channel.
 */
namespace MivaFen.Render.Win {
 internal class AssemblyStack {
		internal const int namesList = -1048576;
		internal const int nextUri = 1048576;
		internal const double nameInstance = 2.220446049250313E-16;
		internal const double lineHeader = 1.41421356237309504880168872420969;
		internal const int outputID = 32;
		internal const float containerSet = 3.1415927f;
		internal const int activeVariable = 17;
		internal const int currentQuery = 15;
		internal const int colorMap = 256;
		internal const int pathInitialized = 8;
		/// <summary>
		/// filterCollection and colorMap both equal 256; activeId is 4095, one less than
		/// outputAvailable.
		/// </summary>
		internal const int filterCollection = 1 << 8;
		internal const int reasonLength = 255;
		internal const int fontList = 12;
		internal const int outputAvailable = 1 << 12;
		internal const int activeId = ( 1 << 12 ) - 1;
}
}
