/*
 * Groups five integer constants, valued 0 through 4, in an otherwise empty internal class.
 */
namespace MivaFen.Mono
{
	internal class ActivityToken
	{
		internal const int rootPath = 0;

		internal const int captionCollection = 1;

		internal const int addressHeader = 2;

		internal const int lockHandle = 3;

		internal const int nextWrapper = 4;

		public ActivityToken()
		{
		}
	}
}
