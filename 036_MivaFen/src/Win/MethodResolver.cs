/*
 * Groups eight named ushort codes numbered 1 through 8; the class has no state or behavior of its
 * own.
 */
namespace MivaFen.Win
{
	internal class MethodResolver
	{
		internal const ushort namesList = 1;
		internal const ushort nextUri = 2;
		internal const ushort nameInstance = 3;
		internal const ushort lineHeader = 4;
		internal const ushort outputID = 5;
		internal const ushort containerSet = 6;
		internal const ushort activeVariable = 7;
		internal const ushort currentQuery = 8;

		public MethodResolver()
		{
		}
	}
}
