/*
 * Nine ushort constants numbered 1 through 9; the class holds no other members and no behaviour.
 */
namespace MivaFen.Wpf
{
	internal class PackageList
	{
		internal const ushort lastPropStore = (ushort)1;

		internal const ushort userDataSet = (ushort)2;

		internal const ushort nextFilter = (ushort)3;

		internal const ushort generatorID = (ushort)4;

		internal const ushort variableLength = (ushort)5;

		internal const ushort previousLog = (ushort)6;

		internal const ushort categoryAvailable = (ushort)7;

		internal const ushort firstUrl = (ushort)8;

		internal const ushort sessionEnabled = (ushort)9;
	}
}
