/*
 * Linked node holding two doubles and an int; activeKeywords links to the next node and starts out
 * null.
 */
namespace MivaFen.Render.Uwp
{
	internal class ConnectionList
	{
		internal double currentOutput;

		internal double containerEnabled;

		internal int versionHeader;

		internal ConnectionList activeKeywords;

		internal ConnectionList(double currentOutput, double containerEnabled, int versionHeader)
		{
			this.currentOutput = currentOutput;
			this.containerEnabled = containerEnabled;
			this.versionHeader = versionHeader;
		}
	}
}
