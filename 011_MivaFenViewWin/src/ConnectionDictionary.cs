/*
 * Wraps a PdfVisualTextMarkupAnnotation in ConfigInfo, returning 0 from InitElements and changing
 * bitmaps only for highlight markups. Each buffer is handled row by row through one managed int
 * array, masking every pixel and writing the row back in place.
 */
using MivaFen.Annotations;
using MivaFen.View.Annotations;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace MivaFen.View.Win
{
	internal class ConnectionDictionary : ConfigInfo
	{
		internal ConnectionDictionary(PdfVisualTextMarkupAnnotation visualTextMarkupAnnotation, PluginConfigCollection configurations) : base(visualTextMarkupAnnotation, configurations)
		{

		}

		protected override int InitElements()
		{
			return 0;
		}


		protected override void PrepareAnnotationBitmapHighlight(IEnumerable<ImageBuffer> buffers)
		{
			if ((_control.Annotation as PdfTextMarkupAnnotation).TextMarkupType == PdfTextMarkupAnnotationType.Highlight)
			{
				foreach (var buffer in buffers)
				{
					int[] d = new int[buffer.RowLength];

					int row = 0;
					while (row < buffer.Height)
					{
						// Each row is copied out as ints, starting at a byte offset of row ×
						// RowLength × sizeof(int).
						Marshal.Copy(buffer.PointerOnColor.BytePtr + row * buffer.RowLength * sizeof(int), d, 0, buffer.RowLength);
						for (int i = 0; i < buffer.RowLength; i++)
						{
							// Keeps the low 24 bits and only bit 0x40 of the top byte: 0xFF123456
							// becomes 0x40123456, while 0x3F123456 becomes 0x00123456.
							d[i] = d[i] & 0x40FFFFFF;
						}

						Marshal.Copy(d, 0, buffer.PointerOnColor.BytePtr + row * buffer.RowLength * sizeof(int), buffer.RowLength);

						row++;
					}
				}
			}
		}
	}
}
