/*
 * Holds dotted string constants for internal use within the assembly.
 */
namespace Mivoza.Graphics.Win.Skia
{
	class ToolboxInfo
	{
		#region Constants

		private const string dataSet = "15.2.1";
		internal const string keywordsList = "15.2.1.0";
		/// <summary>
		/// Reuses the private dataSet value, so both always stay equal.
		/// </summary>
		internal const string lineList = dataSet;

		#endregion
	}
}
