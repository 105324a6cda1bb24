/*
 * Linked point record holding a command in reasonSet, x in wrapperSet and y in queryID.
 */
namespace MivaFen.Render.Win
{
	class ConfigLoader
	{
		internal int reasonSet;

		internal double wrapperSet;

		internal double queryID;

		internal ConfigLoader containerHeader;

		internal ConfigLoader (double x, double y, int command)
		{
			this.reasonSet = command;
			this.wrapperSet = x;
			this.queryID = y;
		}
	}
}
