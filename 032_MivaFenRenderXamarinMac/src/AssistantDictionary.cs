/*
 * Writes 8-bit, one-channel coverage into a gray strip surface and returns that same surface as a
 * mask. PrintServer copies each span of the current scanline byte for byte, so x offsets stay
 * unscaled.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class AssistantDictionary : StubScope
	{
		private PdfGray8StripRenderingSurface _image;

		internal AssistantDictionary(PdfGray8StripRenderingSurface image)
		{
			_image = image;
		}

		internal override IMaskRenderingSurface DisconnectCommand()
		{
			return _image;
		}

		internal override void PrintServer(TreeNodeManager tree)
		{
			int y = tree.AllocateReference;

			int boxCount = tree.EnableMemory();

			for (int i = 1; i <= boxCount; ++i)
			{

				// Spans run from 1 to boxCount inclusive, and each one gives a source start, a
				// destination x and a byte count.
				PageSet boundingBox = tree.variableCount[i];

				//8 bit, 1 color component
				System.Buffer.BlockCopy(tree.nextWindow, boundingBox.currentCategory, _image.Bitmap[y - _image.Bounds.Y1], boundingBox.addressInstance - _image.Bounds.X1, boundingBox.queryHeader);
			}

		}
	}
}
