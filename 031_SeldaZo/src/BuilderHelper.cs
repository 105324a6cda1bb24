/*
 * Looks up one-byte pixel samples in the base class's nodeCount array after clamping coordinates
 * to the image, so out-of-range reads repeat the nearest edge pixel.
 */
using MivaFen.Content;

namespace SeldaZo
{
	internal class BuilderHelper : ToolbarEditor
	{
		internal BuilderHelper(PdfVisualImage rootUserData, NodeManager nodeCount, FormLoader lastCaption, byte lastFilter)
			: base(rootUserData, nodeCount, lastCaption, rootUserData.Palette, lastFilter)
		{
			childPropStore = 1;
		} // method

		/// <summary>
		/// Change Icon
		/// </summary>
		internal override int ChangeIcon(int rootUserData, int nodeCount)
		{
			if (rootUserData < 0)
				rootUserData = 0;

			if (rootUserData >= lastCaption)
				rootUserData = lastCaption - 1;

			if (nodeCount < 0)
				nodeCount = 0;

			if (nodeCount >= lastFilter)
				nodeCount = lastFilter - 1;

			// Stride is optionsSet.Width; e.g. column -3 reads column 0.
			return this.nodeCount[nodeCount * optionsSet.Width + rootUserData];
		} // method
	} // class
} // namespace
