/*
 * Samples a 4-byte-per-pixel image through a transform. Each output pixel is a weighted average
 * over a filter window, with coordinates clamped to the image edges. Alpha is scaled by
 * propStoreSet. Source rows are stored bottom-up. If an alphaSource is given, it is sampled over
 * the same span first and its alpha replaces the image alpha at the end.
 */
using MivaFen.Core;
using MivaFen.Graphics;

namespace MivaFen.Render.Mono
{
    internal class MenuContext : OutlineTree
	{
		#region Fields

		private BuilderEditor alphaSource;
		protected byte[] firstCategory;
		protected int previousCancel;
		protected int outputCount;
		/// <summary>
		/// Number of fractional bits in the product of two weight-table values; it is removed after
		/// each multiply.
		/// </summary>
		protected int versionHandle = 14;

		#endregion

		#region Constructors

		internal MenuContext(Content.PdfVisualImage image, BookmarkManager interpolator, ComponentCollection filter, byte alpha, BuilderEditor alphaSource) 
			: base(image, interpolator, filter, alpha)
		{
			childFont = 4;
			previousCancel = image.Width;
			outputCount = image.Height;
			this.alphaSource = alphaSource;
			// Only the first strip of the image stream is read, so the whole image must be in
			// Strips[0].
			firstCategory = (image.ImageStream as PdfImageStream).Strips[0];
		}

        #endregion

		#region Methods

		internal override void JoinTemplate(int[] span, int offset, int x, int y, int length)
		{
			firstGenerator.UpdateControl(x + fontDisposed, y + lastFont, length);

			int[] p = new int[4];
			int index = 0;
			int start = offset;
			uint a = previousVariable.PublishPlugin;
			int width = (int)a << 8;
			int aHalf = (int)a * reasonToken >> 1;
			int oneOverAHalf = (int)a * generatorList >> 1;
			short[] weightCoeff = previousVariable.AllocateToolbar;
			int[] alphaBuffer = new int[length];
			
			if (alphaSource != null)
			{
				// This uses the caller's original x and y, before the loop below changes them.
				alphaSource.JoinTemplate(alphaBuffer, 0, x, y, length);
			}

			do
			{
				firstGenerator.EditReference(ref x, ref y);

				x += childTimer - aHalf;
				y += currentAddress - oneOverAHalf;

				p[0] = p[1] = p[2] = p[3] = 8192;

				int tw = y >> 8;
				int rem = (255 - (y & 255)) * namesHandle >> 8;

				int l = 0;
				int twr = x >> 8;  
				int remr = (255 - (x & 255)) * lockEnabled >> 8;
				int remrr = remr;

				int sx = twr;
				int sy = tw;
				int cx, cy;
				while (true)
				{
					cy = sy;
					if (cy < 0)
					{
						cy = 0;
					}
					else if (cy >= outputCount)
					{
						cy = outputCount - 1;
					}

					var d = weightCoeff[rem];
					remr = remrr;
					while (true)
					{
						cx = sx;
						if (cx < 0)
						{
							cx = 0;
						}
						else if (cx >= previousCancel)
						{
							cx = previousCancel - 1;
						}

						// Flips the row, since row 0 of the stored data is the bottom of the
						// image.
						index = ((outputCount - cy - 1) * previousCancel + cx) * childFont;
						
						// Adding 8192 before shifting by versionHandle (14) rounds the combined
						// weight to the nearest integer.
						int fact = d * weightCoeff[remr] + 8192 >> versionHandle;

						p[0] += firstCategory[index] * fact;
						p[1] += firstCategory[index + 1] * fact;
						p[2] += firstCategory[index + 2] * fact;
						p[3] += firstCategory[index + 3] * fact;

						l += fact;

						remr += lockEnabled;
						if (remr >= width)
						{
							break;
						}
						sx++;
					}

					rem += namesHandle;
					if (rem >= width)
					{
						break;
					}

					sx = twr;
					sy++;
				}
				
				p[0] /= l;
				p[1] /= l;
				p[2] /= l;
				p[3] /= l;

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

				// Alpha is scaled by propStoreSet with rounding up. Example: p3 = 128 and
				// propStoreSet = 255 give (32640 + 255) >> 8 = 128, and 255 stays 255.
				span[offset] = ((p[3] * propStoreSet + 255) >> 8 << 24) | p[0] << 16 | p[1] << 8 | p[2];

				offset++;
				firstGenerator = BookmarkManager.FreeWindow(firstGenerator);
				length--;
			}
			while (length > 0);
			
			if (alphaSource != null)
			{
				for (int i = 0; i < alphaBuffer.Length; i++)
				{
					// Keeps the colour bits (mask 0xFFFFFF) and puts in the scaled low byte of the
					// alpha source sample as the new alpha.
					span[start + i] = (span[start + i] & 16777215) + (((alphaBuffer[i] & 255) * propStoreSet + 255) >> 8 << 24);
				}
			}
		}

        #endregion
	}
}
