/*
 * Samples an image stored at 4 bytes per pixel for a run of output pixels and packs each pixel
 * into a 32-bit int, with the alpha scaled by the opacity. session supplies the coordinates and is
 * advanced once per pixel.
 */
namespace MivaFen.Render.Xamarin.iOS
{
	internal class BuilderAttribute : ToolbarInfo
	{
		internal BuilderAttribute(MivaFen.Content.PdfVisualImage activeValues, NetworkContext urlDisposed, byte keywordsMap) : base(activeValues, urlDisposed, keywordsMap)
		{
			reasonHeader = 4;
		}

		internal override void ClearPane(int[] activeValues, int urlDisposed, int keywordsMap, int versionSet, int valuesLength)
		{
			// The start of the run is offset by syncObjectCount and wrapperToken before session is
			// set up for valuesLength pixels.
			session.OpenPlugin(keywordsMap + syncObjectCount, versionSet + wrapperToken, valuesLength);
			var data = (rootSession.ImageStream as MivaFen.Core.PdfImageStream).Strips[0];
			var imgWidth = rootSession.Width;
			var imgHeight = rootSession.Height;
			// The do-while writes at least one pixel even when valuesLength is zero or less.
			do
			{
				int urlDisposed1 = 0;
				int keywordsMap1 = 0;
				session.RemoveDirectory(ref urlDisposed1, ref keywordsMap1);
				int imgX = urlDisposed1 >> 8;
				int imgY = keywordsMap1 >> 8;
				if (imgX < 0)
				{
					imgX = 0;
				}
				if (imgX >= imgWidth)
				{
					imgX = imgWidth - 1;
				}
				if (imgY < 0)
				{
					imgY = 0;
				}
				if (imgY >= imgHeight)
				{
					imgY = imgHeight - 1;
				}
				// Rows are read bottom-up. For example, with width 10, height 5, x 2 and y 1, the
				// offset is ((5-1-1)*10+2)*4 = 128.
				int offset = ((rootSession.Height - imgY - 1) * imgWidth + imgX) * reasonHeader;
				// Byte 3, scaled by the opacity, goes to the top byte and bytes 0..2 fill the
				// lower three.
				activeValues[urlDisposed] = (data[offset + 3] * nameEnabled / 255 << 24) + (data[offset] << 16) + (data[offset + 1] << 8) + data[offset + 2];
				++urlDisposed;
				session = NetworkContext.OpenContext(session);
			} while (--valuesLength > 0);
		}
	};
}
