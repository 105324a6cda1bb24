/*
 * Named numeric constants of int, float and double type. Because they are const, each value is
 * copied into its users at compile time, so changing one requires rebuilding those users.
 */
namespace SeldaZo
{
	internal class TeltanexSettings
	{
		internal const int uriInitialized = -1048576;

		internal const int generatorDisposed = 1048576;

		internal const double childVersion = 2.220446049250313E-16;

		internal const double previousCaption = 1.4142135623730951;

		internal const int activeSession = 32;

		internal const float variableID = 3.1415927f;

		internal const int addressToken = 17;

		internal const int fontPosition = 15;

		internal const int categoryHandle = 256;

		internal const int sessionInitialized = 8;

		internal const int currentNames = 256;

		internal const int lastColor = 255;

		internal const int idCollection = 12;

		internal const int userDataID = 4096;

		internal const int wrapperCollection = 4095;
	}
}
