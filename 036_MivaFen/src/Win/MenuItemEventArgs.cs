/*
 * Defines nine integer constants numbered 0 to 8 in declaration order; instances carry no state.
 */
namespace MivaFen.Win
{
	internal class MenuItemEventArgs
	{
		public const int previousWindow = 0;

		public const int childManager = 1;

		public const int firstId = 2;

		public const int categoryToken = 3;

		public const int activeFont = 4;

		public const int versionEnabled = 5;

		public const int nodeMap = 6;

		public const int outputInstance = 7;

		public const int addressInitialized = 8;

		public MenuItemEventArgs()
		{
		}
	}
}
