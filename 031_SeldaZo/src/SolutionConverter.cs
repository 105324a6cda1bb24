/*
 * Reads packed samples of 1, 2, 4 or 8 bits from the first strip of the image stream, most
 * significant bits first within each byte. The constructor derives a per-depth mask, samples per
 * byte and row stride in bytes once, and ChangeIcon uses them to locate and extract a single
 * sample.
 */
using MivaFen.Content;
using MivaFen.Core;

namespace SeldaZo
{
	internal class SolutionConverter : DockingPaneTable
	{
		private readonly int outputCache;

		private readonly int windowAvailable;

		private readonly int firstManager;

		private readonly int lockHeader;

		/// <summary>
		/// constructor
		/// </summary>
		internal SolutionConverter(PdfVisualImage adaptAction, NodeManager redraw, byte[] scanTitle, byte saveNode) : base(adaptAction, redraw, scanTitle, saveNode)
		{
			childPropStore = 1;

			lockHeader = adaptAction.BitsPerComponent;

			windowAvailable = 8/lockHeader;

			switch (lockHeader)
			{
				case 1:

					outputCache = 1;
					// Row strides round up to whole bytes.
					firstManager = (adaptAction.Width + 7)/8;
					break;

				case 2:

					outputCache = 3;
					firstManager = (adaptAction.Width + 3)/4;
					break;

				case 4:

					outputCache = 15;
					firstManager = (adaptAction.Width + 1)/2;
					break;

				default:

					outputCache = 255;
					firstManager = adaptAction.Width;
					break;
			}
		} // method

		/// <summary>
		/// Change Icon
		/// </summary>
		internal override int ChangeIcon(int adaptAction, int redraw)
		{
			byte[] a = (optionsSet.ImageStream as PdfImageStream).Strips[0];

			int b = redraw*firstManager + adaptAction/windowAvailable;

			int c = adaptAction%windowAvailable;

			// Example at 2 bits: column 5 is byte 1 of the row, slot 1, shift (4-1-1)*2 = 4,
			// masked with 3.
			int d = (windowAvailable - 1 - c)*lockHeader;

			return (a[b] >> d) & outputCache;
		} // method
	} // class
} // namespace
