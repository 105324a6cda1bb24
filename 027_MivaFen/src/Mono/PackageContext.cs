/*
 * Parses an element from the profile bytes: ints at offset and offset + 4, DialogManager values
 * read from offset + 4 and offset + 12, and another int at offset + 12.
 */
namespace MivaFen.Mono
{
	internal class PackageContext : OptionsTable
	{
		internal DialogManager parentLine;

		internal DialogManager firstLog;

		internal int nodePosition;

		internal int nodeInstance;

		internal int handlerID;

		protected internal PackageContext(int syncObjectHandle, byte[] firstNode, int nodeInstance)
			: base(syncObjectHandle, firstNode, nodeInstance, nodeInstance + 8)
		{
			handlerID = ActivityHelper.ResolveToolbox(firstNode, nodeInstance);
			this.nodeInstance = ActivityHelper.ResolveToolbox(firstNode, nodeInstance + 4);
			parentLine = ActivityHelper.SplitSymbol(firstNode, nodeInstance + 4);
			firstLog = ActivityHelper.SplitSymbol(firstNode, nodeInstance + 12);
			nodePosition = ActivityHelper.ResolveToolbox(firstNode, nodeInstance + 12);
		}
	}
}
