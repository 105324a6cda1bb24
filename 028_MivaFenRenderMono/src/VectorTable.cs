/*
 * Renders a span by nearest-sample lookup in a 4-byte-per-pixel image, with no interpolation and
 * no alpha scaling. Each fixed-point position from the invoker is truncated to a whole pixel,
 * clamped to the image and read from bottom-up rows.
 */
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Mono
{
	internal class VectorTable : BookmarkQueue
	{
		internal VectorTable(PdfVisualImage image, ProjectInvoker invoker, byte alpha) : base(image, invoker, alpha)
		{
			userDataInstance = 4;
		}

		internal override void SelectSymbol(int[] pixels, int offset, int x, int y, int count)
		{
			categoryList.CheckSymbol(x + dataAvailable, y + categorySet, count);

			byte[]
				rootName = (childKeywords.ImageStream as PdfImageStream).Strips[0];

			int
				width = childKeywords.Width,
				height = childKeywords.Height;

			do
			{
				int
					index,
					cptX = 0,
					cptY = 0;

				categoryList.ClearNetwork(ref cptX, ref cptY);

				// Dropping the 8 fractional bits rounds toward negative infinity: -0x80 gives -1,
				// which is then clamped to 0.
				int
					chr = cptX >> 8,
					cvr = cptY >> 8;

				if (chr < 0)
				{
					chr = 0;
				}
				if (chr >= width)
				{
					chr = width - 1;
				}
				if (cvr < 0)
				{
					cvr = 0;
				}
				if (cvr >= height)
				{
					cvr = height - 1;
				}

				index = ((childKeywords.Height - cvr - 1) * width + chr) * userDataInstance;

				// Bytes 0, 1 and 2 go to the red, green and blue slots, and byte 3 goes to alpha.
				pixels[offset] = (rootName[index + 3] << 24) | (rootName[index] << 16) | (rootName[index + 1] << 8) | rootName[index + 2];

				offset++;

				categoryList = ProjectInvoker.NavigateControl(categoryList);
			}
			while (--count > 0);
		}
	}
}
