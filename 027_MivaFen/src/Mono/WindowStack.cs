/*
 * Parses an element from the profile bytes: an int at offset, several ints and a DialogManager all
 * read from offset + 4, and an int from offset + 12. The base class is given offset + 8.
 */
namespace MivaFen.Mono
{
	internal class WindowStack : OptionsTable
	{
		internal DialogManager lastCaption;

		internal int optionsLength;

		internal int outputList;

		internal int nodePosition;

		internal int nodeAvailable;

		internal int nodeInstance;

		internal int handlerID;

		protected internal WindowStack(int syncObjectHandle, byte[] firstNode, int nodeInstance)
			: base(syncObjectHandle, firstNode, nodeInstance, nodeInstance + 8)
		{
			handlerID = ActivityHelper.ResolveToolbox(firstNode, nodeInstance);
			this.nodeInstance = ActivityHelper.ResolveToolbox(firstNode, nodeInstance + 4);
			nodeAvailable = ActivityHelper.ResolveToolbox(firstNode, nodeInstance + 4);
			// SplitSymbol reads from the same offset as the int reads around it.
			lastCaption = ActivityHelper.SplitSymbol(firstNode, nodeInstance + 4);
			outputList = ActivityHelper.ResolveToolbox(firstNode, nodeInstance + 12);
			optionsLength = ActivityHelper.ResolveToolbox(firstNode, nodeInstance + 4);
			nodePosition = ActivityHelper.ResolveToolbox(firstNode, nodeInstance + 4);
		}
	}
}
