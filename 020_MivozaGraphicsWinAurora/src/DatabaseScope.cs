/*
 * Declares three string constants, two of them visible across the assembly.
 */
namespace Mivoza.Graphics.Win.Aurora
{
	internal class DatabaseScope
	{
		private const string activeReason = "13.2.2";
		internal const string reasonPosition = "13.2.2.0";
		internal const string activeUri = "13.2.2";
	}
}
