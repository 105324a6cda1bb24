/*
 * Returns one byte-wide sample per pixel from the first strip of the image stream, addressed
 * row-major as row*Width+column with no bounds clamping.
 */
using MivaFen.Content;
using MivaFen.Core;

namespace SeldaZo
{
	internal class ActionType : ProjectResolver
	{
		/// <summary>
		/// constructor
		/// </summary>
		internal ActionType(PdfVisualImage rootUserData, NodeManager nodeCount, byte lastCaption)
			: base(rootUserData, nodeCount, rootUserData.Palette, lastCaption)
		{
			childPropStore = 1;

		} // method

		/// <summary>
		/// Change Icon
		/// </summary>
		internal override int ChangeIcon(int rootUserData, int nodeCount)
		{
			byte[] a = (optionsSet.ImageStream as PdfImageStream).Strips[0];

			// Example: Width 100, column 5, row 2 reads byte 205.
			return a[nodeCount*optionsSet.Width + rootUserData];
		} // method
	} // class
} // namespace
