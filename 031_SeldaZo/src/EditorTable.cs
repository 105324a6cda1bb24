/*
 * Holds one dotted version string in three constants.
 */
using System.Windows.Markup;

namespace SeldaZo
{
	internal class EditorTable
	{
		private const string shortVersion = "15.3.3";
		internal const string currentManager = "15.3.3.0";

		internal const string parentAddress = "15.3.3";
	}
}
