/*
 * Defines named integer constants from 0 to 9 for shared use; the class holds no state and no
 * behavior.
 */
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Mono
{
	internal class CommandStream
	{
		internal const int previousName = 0;
		internal const int idInstance = 1;
		internal const int variableCache = 2;
		internal const int dataHeader = 3;
		internal const int pathToken = 4;
		internal const int reasonCount = 5;
		internal const int parentAddress = 6;
		internal const int wrapperDisposed = 7;
		/// <summary>
		/// Has the same value, 7, as wrapperDisposed, so a value of 7 matches both names.
		/// </summary>
		internal const int childQuery = 7;
		internal const int captionMap = 8;
		internal const int handlerCollection = 9;
	}
}
