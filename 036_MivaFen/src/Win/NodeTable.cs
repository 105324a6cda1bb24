/*
 * Holds named integer constants for use within this assembly; the class has no state or methods,
 * so callers read these values directly.
 */
namespace MivaFen.Win
{
	internal static class NodeTable
	{
		/// <summary>
		/// This and urlDisposed are both 0x0F, so a comparison cannot tell them apart.
		/// </summary>
		internal const int userDataCollection = 0x0F;
		internal const int urlDisposed = 0x0F;
		internal const int valuesAvailable = 0x00;
		internal const int captionSet = 0x01;
		internal const int parentWrapper = 0x02;
		internal const int variableHeader = -0x02;
		internal const int outputDisposed = -0x03;
		internal const int dataList = -0x05;
		internal const int nodeAvailable = 0x4000;
		internal const int parentMessage = 0x0400;
	}
}
