/*
 * Holds five integer fields that callers read and write directly.
 */
namespace MivaFen.Win
{
	internal class ToolbarScope
	{
		internal int reasonSet;
		internal int wrapperSet;
		internal int queryID;
		internal int containerHeader;
		internal int valuesSet;
	}
}
