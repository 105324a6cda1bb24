/*
 * Subclass of TextFileLoader that reads the same three ints into its own fields in the opposite
 * order.
 */
namespace MivaFen.Mono
{
	internal class TextFileList : TextFileLoader
	{
		/// <summary>
		/// These fields hide the base fields of the same names, and the inherited ToggleAssembly
		/// writes the base ones.
		/// </summary>
		internal long rootAddress;

		internal long addressAvailable;

		internal long firstColor;

		protected internal TextFileList(int syncObjectHandle, byte[] firstNode, int nodeInstance, int handlerID)
			: base(syncObjectHandle, firstNode, nodeInstance, handlerID)
		{
			firstColor = ActivityHelper.ResolveToolbox(firstNode, nodeInstance + 8);
			addressAvailable = ActivityHelper.ResolveToolbox(firstNode, nodeInstance + 12);
			rootAddress = ActivityHelper.ResolveToolbox(firstNode, nodeInstance + 16);
		}
	}
}
