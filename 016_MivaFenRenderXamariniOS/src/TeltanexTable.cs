using MivaFen;
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Xamarin.iOS
{
	/// <summary>
	/// Nearest-neighbour sampler for 4-byte RGBA images, scaling source alpha by the opacity.
	/// </summary>
	internal class TeltanexTable: ReferenceType
	{
        internal TeltanexTable(PdfVisualImage wrapperPosition, TreeNodeSite managerHeader, byte nodeAvailable): base(wrapperPosition,managerHeader,nodeAvailable)
		{
            propStoreSet = 4;
		}

		internal override void ToggleAspect(int[] wrapperPosition, int managerHeader, int nodeAvailable, int lineList, int rootManager)
		{
			lineCollection.FormatImage(nodeAvailable+logDisposed, lineList + firstCancel, rootManager);
			byte[] pixels = (session.ImageStream as PdfImageStream).Strips[0];
			int width = session.Width;
			int height = session.Height;
			do
			{
				int offset;
				int x = 0;
				int y = 0;
				lineCollection.DisableOutline(ref x, ref y);
				int sampleX = x >> 8;
				int sampleY = y >> 8;
				if (sampleX < 0)
				{
					sampleX = 0;
				}
				if (sampleX >= width)
				{
					sampleX = width - 1;
				}
				if (sampleY < 0)
				{
					sampleY = 0;
				}
				if (sampleY >= height)
				{
					sampleY = height - 1;
				}
				offset = ((session.Height - sampleY - 1) * width + sampleX) * propStoreSet;
				// Source bytes are R, G, B, A; output is packed ARGB with alpha scaled by the
				// opacity.
				wrapperPosition[managerHeader] = (pixels[offset + 3] * keywordsInstance / 255 << 24) + (pixels[offset] << 16) + (pixels[offset + 1] << 8) + pixels[offset + 2];
				managerHeader++;
				lineCollection = TreeNodeSite.IncreasePlugin(lineCollection);
			}while (--rootManager > 0);
		}
	}
}
