/*
 * Defines nine int constants numbered 0 through 8 in declaration order, with no other members or
 * state.
 */
namespace MivaFen.Wpf
{
	internal class GroupService
	{
		public const int activeName = 0;
		public const int keywordsDisposed = 1;
		public const int filterID = 2;
		public const int cancelCollection = 3;
		public const int handlerCollection = 4;
		public const int activeVariable = 5;
		public const int lockCount = 6;
		public const int lockID = 7;
		public const int valuesHandle = 8;
	}
}
