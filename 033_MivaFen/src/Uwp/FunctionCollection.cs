/*
 * Defines fifteen integer constants, numbered 0 to 14 in declaration order, with no other members.
 * Because they are const, their values are copied into any code that uses them when that code is
 * compiled.
 */
namespace MivaFen.Uwp
{
	internal class FunctionCollection
	{
		internal const int activeCategory = 0;

		internal const int nextLine = 1;

		internal const int manager = 2;

		internal const int idToken = 3;

		internal const int userDataToken = 4;

		internal const int lastReason = 5;

		internal const int captionMap = 6;

		internal const int idAvailable = 7;

		internal const int managerHandle = 8;

		internal const int generatorHeader = 9;

		internal const int lockToken = 10;

		internal const int userDataLength = 11;

		internal const int captionLength = 12;

		internal const int messageCount = 13;

		internal const int childOutput = 14;
	}
}
