/*
 * Holds version strings as constants, two of them visible assembly-wide.
 */
using System.Windows.Forms;

namespace MivaFen.View.Win
{
	internal class VersionInfo
	{
		private const string ShortVersion = "14.1.0";
		internal const string AssemblyVersion = "14.1.0.0";
		internal const string FileVersion = "14.1.0";
	}
}
