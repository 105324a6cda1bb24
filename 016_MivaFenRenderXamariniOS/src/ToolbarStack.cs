/*
 * Samples an image stored as four bytes per pixel by nearest neighbour, writing one packed ARGB
 * pixel for each step of fontInitialized's coordinates.
 */
using MivaFen.Content;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class ToolbarStack : DatabaseConverter
	{
		internal ToolbarStack(PdfVisualImage nameInstance, MenuSettings queryInstance, byte childFont) : base(nameInstance, queryInstance, childFont)
		{
            lastId = 4;
		}

		internal override void InsertActivator(int[] nameInstance, int queryInstance, int childFont, int colorEnabled, int rootCaption)
		{
			fontInitialized.ReplaceProcess(childFont + cancelMap, colorEnabled + lastWindow, rootCaption);

            var bits = (parentKeywords.ImageStream as Pdf.Core.PdfImageStream).Strips[0];
            int sw = parentKeywords.Width;
            int sh = parentKeywords.Height;
            do
            {
                int idx;
                int tara = 0;
                int tarb = 0;
                fontInitialized.CloneDatabase(ref tara, ref tarb);

                // Coordinates are 24.8 fixed point; only the integer parts are used, clamped to
                // the image so that edge pixels repeat.
                var ia = tara >> 8;
                var ya = tarb >> 8;
                int tx = ia;
                if (tx < 0)
                    tx = 0;
                if (tx >= sw)
                    tx = sw - 1;
                int ty = ya;
                if (ty < 0)
                    ty = 0;
                if (ty >= sh)
                    ty = sh - 1;

                // Rows are flipped, and lastId (4) is the byte count per pixel: pixel (2, 0) in a
                // 10×5 image starts at ((5 - 0 - 1) * 10 + 2) * 4 = 168.
                idx = ((parentKeywords.Height - ty - 1)*sw + tx) * lastId;
                // Source bytes are ordered red, green, blue, alpha and repacked as ARGB; alpha is
                // scaled by the opacity.
                nameInstance[queryInstance] =
                    (bits[idx + 3] * propStoreHeader / 255 << 24) |
                    (bits[idx] << 16) |
                    (bits[idx + 1] << 8) |
                    (bits[idx + 2]);
                queryInstance++;
                fontInitialized = MenuSettings.AllocateSymbol(fontInitialized);
            } while (--rootCaption > 0);
		}
	}
}
