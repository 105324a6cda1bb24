/*
 * Runs the same sampling loop as the 4-byte variant, but for 3 bytes per pixel. The alpha byte is
 * the fixed nameEnabled value rather than a byte read from the image.
 */
using MivaFen.Content;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class TextFileHelper : ToolbarInfo
	{
		internal TextFileHelper(PdfVisualImage activeValues, NetworkContext urlDisposed, byte keywordsMap) : base(activeValues, urlDisposed, keywordsMap)
		{
			reasonHeader = 3;
		}

		internal override void ClearPane(int[] activeValues, int urlDisposed, int keywordsMap, int versionSet, int valuesLength)
		{
			session.OpenPlugin(keywordsMap + syncObjectCount, versionSet + wrapperToken, valuesLength);
			var data = (rootSession.ImageStream as MivaFen.Core.PdfImageStream).Strips[0];
			var imgWidth = rootSession.Width;
			var imgHeight = rootSession.Height;
			do
			{
				int urlDisposed1 = 0;
				int keywordsMap1 = 0;
				session.RemoveDirectory(ref urlDisposed1, ref keywordsMap1);
				// Shifting right by 8 drops the low 8 bits, so 1280 maps to column 5. The results
				// are then clamped to the image, so edge pixels repeat.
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
				int offset = ((rootSession.Height - imgY - 1) * imgWidth + imgX) * reasonHeader;
				// Bytes 0, 1 and 2 go to bits 16-23, 8-15 and 0-7.
				activeValues[urlDisposed] = (nameEnabled << 24) + (data[offset] << 16) + (data[offset + 1] << 8) + data[offset + 2];
				++urlDisposed;
				session = NetworkContext.OpenContext(session);
			} while (--valuesLength > 0);
		}
	};
}
