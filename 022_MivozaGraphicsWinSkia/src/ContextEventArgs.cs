/*
 * Internal class holding three dotted numeric string constants, an empty constructor and nothing
 * else.
 */
namespace Mivoza.Graphics.Win.Skia
{
   internal class ContextEventArgs
	{
		private const string lastFont = "15.4.1";
		internal const string lastPath = "15.4.1.0";
		internal const string wrapperCount = "15.4.1";
		public ContextEventArgs()
		{
		}
	}
}
