/*
 * Parses one element from the profile bytes, reading ints at the given offset and at offset + 4.
 */
namespace MivaFen.Mono
{
	internal class ActionConverter : OptionsTable
	{
		internal int nodeInstance;

		/// <summary>
		/// Declared again here, so it hides the base OptionsTable.colorCount; code holding this
		/// object as an OptionsTable reads the base field.
		/// </summary>
		internal int colorCount;

		internal int handlerID;

		protected internal ActionConverter(int syncObjectHandle, byte[] firstNode, int nodeInstance)
			: base(syncObjectHandle, firstNode, nodeInstance, nodeInstance + 8)
		{
			handlerID = ActivityHelper.ResolveToolbox(firstNode, nodeInstance);
			this.nodeInstance = ActivityHelper.ResolveToolbox(firstNode, nodeInstance + 4);
			colorCount = ActivityHelper.ResolveToolbox(firstNode, nodeInstance + 4);
		}
	}
}
