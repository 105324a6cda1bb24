/*
 * Declares fifteen internal integer constants with consecutive values 0 through 14, in a class
 * that has no other members or state.
 */
namespace MivaFen.Uwp
{
	internal class ActionService
	{
		/// <summary>
		/// Each value is one more than the one before, so a new constant continues the run by
		/// taking 15.
		/// </summary>
		internal const int keywordsSet = 0;
		internal const int handlerInstance = 1;
		internal const int wrapperCollection = 2;
		internal const int pathInitialized = 3;
		internal const int sessionLength = 4;
		internal const int messageList = 5;
		internal const int nextAddress = 6;
		internal const int rootCancel = 7;
		internal const int handlerSet = 8;
		internal const int managerHandle = 9;
		internal const int previousReason = 10;
		internal const int addressCount = 11;
		internal const int currentLog = 12;
		internal const int generatorList = 13;
		internal const int keywordsInstance = 14;
	}
}
