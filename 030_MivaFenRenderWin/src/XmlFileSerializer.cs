/*
 * Linked point record holding x in reasonSet, y in wrapperSet and a command in queryID.
 */
namespace MivaFen.Render.Win
{
	class XmlFileSerializer
	{
		internal double reasonSet;

		internal double wrapperSet;

		internal int queryID;

		internal XmlFileSerializer containerHeader;

		internal XmlFileSerializer (double x, double y, int command)
		{
			this.reasonSet = x;
			this.wrapperSet = y;
			this.queryID = command;
		}
	}
}
