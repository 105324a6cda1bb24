/*
 * Resamples a four-byte-per-pixel image strip for each span pixel. It maps the pixel through
 * cancelPosition, walks the PathEditor weight table across the source pixels under the scaled
 * footprint, clamps reads to the image edges, divides by the summed weights and packs one int. An
 * optional mask generator fills alphas for the same span first, and those values replace the alpha
 * byte.
 */
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Mono
{
	internal class ViewQueue : BuilderQueue
	{
		private FunctionSerializer maskGenerator;
		protected byte[] sessionMap;
		protected int currentLine, firstFont;
		protected int currentHandler = PathEditor.namesAvailable;

		internal ViewQueue(PdfVisualImage image, FileOptions interpolator, PathEditor filter, byte opacity, FunctionSerializer mask)
			: base(image, interpolator, filter, opacity)
		{
			captionSet = 4;
			currentLine = image.Width;
			firstFont = image.Height;
			maskGenerator = mask;
			sessionMap = (image.ImageStream as PdfImageStream).Strips[0];
		}

		internal override void SplitOutline(int[] span, int offset, int x, int y, int length)
		{
			cancelPosition.RegisterMethod(x + userDataDisposed, y + lineInstance, length);

			var p = new int[4];
			var outputStart = offset;

			var diameter = activeHandler.GenerateComponent;
			var sdim = (int)diameter << PathEditor.outputMap;

			// Half the footprint in 1/256-pixel units, subtracted so the walk starts at the
			// footprint's corner.
			var radiusX = (int)diameter * parentColor >> 1;
			var radiusY = (int)diameter * queryPosition >> 1;
			var wgt = activeHandler.SplitConnection;
			var alphas = new int[length];

			if (maskGenerator != null)
				maskGenerator.SplitOutline(alphas, 0, x, y, length);

			do
			{
				cancelPosition.BatchBuildActivity(ref x, ref y);

				x += containerHandle - radiusX;
				y += nextCaption - radiusY;

				p[0] = p[1] = p[2] = p[3] = 1 << PathEditor.namesAvailable - 1; //0.5

				var yLow = y >> 8;
				// The inverted fraction, scaled by the reciprocal step, picks the first table
				// entry. At scale 1 with diameter 4, an aligned position gives entries 255, 511,
				// 767 and 1023, then stops at 1279 ≥ 1024: four taps.
				var yHigh = (255 - (y & 255)) * wrapperLength >> 8;
				var pix = 0;
				var xLow = x >> 8;
				var xHigh = (255 - (x & 255)) * valuesEnabled >> 8;
				var xHighStart = xHigh;
				var column = xLow;
				var row = yLow;

				for (;;)
				{
					var sy = row;
					if (sy < 0) sy = 0; else if (sy >= firstFont) sy = firstFont - 1;

					var weightsY = wgt[yHigh];

					xHigh = xHighStart;

					for (;;)
					{
						var sx = column;
						if (sx < 0) sx = 0; else if (sx >= currentLine) sx = currentLine - 1;

						// Rows are read from the bottom of the strip upward.
						var ofs = ((firstFont - sy - 1) * currentLine + sx) * captionSet;

						// Two 14-bit weights are multiplied, then shifted back by 14 bits with
						// half a unit added for rounding.
						var weights = (weightsY * wgt[xHigh] + (1 << PathEditor.namesAvailable - 1)) >> currentHandler;

						p[0] += sessionMap[ofs] * weights;

						p[1] += sessionMap[ofs + 1] * weights;

						p[2] += sessionMap[ofs + 2] * weights;

						p[3] += sessionMap[ofs + 3] * weights;

						pix += weights;

						xHigh += valuesEnabled;
						if (xHigh >= sdim)
							break;

						column++;
					}

					yHigh += wrapperLength;
					
					if (yHigh >= sdim)
						break;

					column = xLow;
					row++;
				}

				p[0] /= pix;
				p[1] /= pix;
				p[2] /= pix;
				p[3] /= pix;

				if (p[0] < 0)
					p[0] = 0;

				if (p[1] < 0)
					p[1] = 0;

				if (p[2] < 0)
					p[2] = 0;

				if (p[3] < 0)
					p[3] = 0;

				if (p[3] > 255)
					p[3] = 255;

				if (p[0] > 255)
					p[0] = 255;

				if (p[1] > 255)
					p[1] = 255;

				if (p[2] > 255)
					p[2] = 255;

				// Byte 3, scaled by previousFont, becomes the top byte; bytes 0, 1 and 2 fill the
				// lower three.
				span[offset] =
						(p[3] * previousFont + 0xFF) >> 8 << 24 |
						p[0] << 16 | p[1] << 8 | p[2];

				offset++;

				cancelPosition = FileOptions.RebuildTextFile(cancelPosition);
			}
			while (--length > 0);

			if (maskGenerator != null)
			{
				for (var i = 0; i < alphas.Length; i++) //set alpha
					span[outputStart + i] =
					(span[outputStart + i] & 0xFFFFFF) + (((alphas[i] & 255) * previousFont + ((1 << 8) - 1)) >> 8 << 24);
			}
		}
	}
}
