/*
 * Draws into a byte strip surface that stores 3 bytes per pixel, so each x offset is multiplied by
 * 3. Packed int colours are unpacked into a fixed scratch buffer before drawing.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
	internal class StoreManager : ToolbarLoader
	{
		private PdfStripRenderingSurface<byte> outputToken;
		private byte[] idInstance;
		/// <summary>
		/// The scratch buffer holds this many pixels at 4 bytes each, so one span of
		/// RebuildTextFile may cover at most 65536 pixels.
		/// </summary>
		const int valuesEnabled = 65536;

		internal StoreManager(PdfStripRenderingSurface<byte> outputToken)
		{
			this.outputToken = outputToken;
			this.idInstance = new byte[valuesEnabled * 4];
		}

		/// <summary>
		/// Token entries are read from index 1 up to and including the count.
		/// </summary>
		internal override void DetachProject(ActivityStream outputToken)
		{
			int line = (int)outputToken.JoinDialog;
			int ct_line_toks = (int)outputToken.DeployMemory();

			for (int l = 1; l <= ct_line_toks; l++)
			{
				ProjectLayout l_tok = outputToken.syncObjectCollection[l];

				// The row is taken relative to Bounds.Y1 and the byte offset relative to
				// Bounds.X1, at 3 bytes per pixel.
				variableCount.HideSolution(this.outputToken.Bitmap[line - this.outputToken.Bounds.Y1],
					(l_tok.outputToken - this.outputToken.Bounds.X1) * 3, (int)l_tok.idInstance, outputToken.valuesCollection, outputToken.valuesInitialized, (int)l_tok.valuesEnabled);
			}
		}

		internal override void RebuildTextFile(int outputToken, int idInstance, int valuesEnabled, int[] rootUrl, int firstPath, byte[] variableCount, int idSet)
		{
			for (int l = 0; l < valuesEnabled; l++)
			{
				// The byte order is bits 16-23, 8-15, 0-7 and then 24-31, so 0x80112233 becomes 11
				// 22 33 80.
				this.idInstance[l * 4 + 3] = (byte)((rootUrl[firstPath + l] >> 24) & 0xff);
				this.idInstance[l * 4] = (byte)((rootUrl[firstPath + l] >> 16) & 0xff);
				this.idInstance[l * 4 + 1] = (byte)((rootUrl[firstPath + l] >> 8) & 0xff);
				this.idInstance[l * 4 + 2] = (byte)(rootUrl[firstPath + l] & 0xff);
			}

			// The scratch buffer is read from its start, matching how it was filled above.
			this.variableCount.HideSolution(this.outputToken.Bitmap[idInstance - this.outputToken.Bounds.Y1], (outputToken - this.outputToken.Bounds.X1) * 3, valuesEnabled, this.idInstance, 0, variableCount, idSet);
		}

		internal override void LoadVector(PdfRenderingSurface outputToken, int idInstance, int valuesEnabled, int rootUrl, int firstPath, int variableCount, 
			int idSet, IMaskRenderingSurface captionID, int syncObject)
		{
			byte[][] source = (outputToken as PdfStripRenderingSurface<byte>).Bitmap;
			int source_index = idInstance;
			int mcount = 0;
			byte[][] mask;

			// With no mask, one row of 0xff sized to the source width stands in for the mask, and
			// mcount 0 makes every row use it.
			if (captionID == null)
			{
				syncObject = 0;

				source_index = 0;

				mask = new byte[1][];
				mask[0] = new byte[outputToken.idSet];

				for (int l = 0; l < outputToken.idSet; l++)
				{
					mask[0][l] = 0xff;
				}
			}
			else
			{
				mcount = 1;
				// Any mask of another type gives null here and then fails when it is indexed.
				mask = (captionID as PdfGray8StripRenderingSurface).Bitmap;
			}

			for (int j = 0; j < firstPath; j++)
			{
				// The source is read at idInstance * 4, or 4 bytes per source pixel, and source
				// and target rows advance together with j.
				this.variableCount.HideSolution(this.outputToken.Bitmap[j + idSet - this.outputToken.Bounds.Y1], 
					(variableCount - this.outputToken.Bounds.X1) * 3, 
					rootUrl, source[j + valuesEnabled - outputToken.Bounds.Y1], idInstance * 4, mask[j * mcount], source_index);
			}
		}
	}
}
