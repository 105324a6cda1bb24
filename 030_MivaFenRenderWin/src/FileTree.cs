/*
 * Streams the rows of a black-and-white strip surface as one contiguous byte sequence. The total
 * length is idSet rounded up to whole bytes times captionID: for example, 13 becomes 2 bytes.
 */
using System;

namespace MivaFen.Render.Win
{
	internal class FileTree : AssistantContext
	{
		private int outputToken;

		internal FileTree(Rendering.RenderingSurfaces.PdfBlackWhiteStripRenderingSurface outputToken)
			: base(outputToken)
		{
			valuesEnabled = ((((outputToken.idSet + 8 - 1) / 8) * outputToken.captionID));
		}

		internal int ResolveRegistry
		{
			get { return outputToken; }
			set { outputToken = value; }
		}

		/// <summary>
		/// ResolveRegistry, the row length, must be set before reading, or the division below
		/// fails. A row length of 4 and a position of 6 start the copy at row 1, offset 2.
		/// </summary>
		public override int Read(byte[] buffer, int offset, int count)
		{
			if (valuesEnabled == 0 || rootUrl == valuesEnabled)
				return 0;

			int length = (int)System.Math.Min(valuesEnabled - rootUrl, count);

			byte[][] bitmap = (idInstance as Rendering.RenderingSurfaces.PdfBlackWhiteStripRenderingSurface).Bitmap;

			int start = (int)(rootUrl / outputToken);
			int index = (int)(rootUrl % outputToken);

			// The position is advanced before the copy, so the loop only consumes the local
			// counters.
			rootUrl += length;

			int sub_length;
			int l = length;
			while (l > 0)
			{
				sub_length = System.Math.Min(l, outputToken - index);
				Array.Copy(bitmap[start], index, buffer, offset, sub_length);

				// This can go below zero on the last row, and that ends the loop.
				l -= outputToken - index;
				start++;
				index = 0;
				offset += sub_length;
			}

			return length;
		}
	}
}
