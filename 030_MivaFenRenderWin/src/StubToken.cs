/*
 * Draws into a strip surface that holds one int per pixel, with one row array for each line. It
 * follows the same three paths as the byte-strip variant: token runs, spans of packed colours and
 * masked copies from another surface. Offsets are plain pixel counts, with no byte scaling and no
 * unpacking.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
	internal class StubToken : ToolbarLoader
	{
		private PdfStripRenderingSurface<int> rootUrl;

		internal StubToken(PdfStripRenderingSurface<int> outputToken)
		{
			this.rootUrl = outputToken;
		}

		/// <summary>
		/// Entries from 1 through the count are drawn on the row given by JoinDialog.
		/// </summary>
		internal override void DetachProject(ActivityStream outputToken)
		{
			int line = (int)outputToken.JoinDialog;
			int ct_line_toks = (int)outputToken.DeployMemory();

			for (int l = 1; l <= ct_line_toks; l++)
			{
				ProjectLayout l_tok = outputToken.syncObjectCollection[l];

				variableCount.ShowStub(this.rootUrl.Bitmap[line - this.rootUrl.Bounds.Y1],
					l_tok.outputToken - this.rootUrl.Bounds.X1, (int)l_tok.idInstance, outputToken.valuesCollection, outputToken.valuesInitialized, (int)l_tok.valuesEnabled);
			}
		}

		/// <summary>
		/// The colours are passed on directly, starting at firstPath, with no scratch buffer.
		/// </summary>
		internal override void RebuildTextFile(int outputToken, int idInstance, int valuesEnabled, int[] rootUrl, int firstPath, byte[] variableCount, int idSet)
		{
			this.variableCount.ShowStub(this.rootUrl.Bitmap[idInstance - this.rootUrl.Bounds.Y1], 
				outputToken - this.rootUrl.Bounds.X1, valuesEnabled, rootUrl, firstPath, variableCount, idSet);
		}

		internal override void LoadVector(PdfRenderingSurface outputToken, int idInstance, int valuesEnabled, int rootUrl, int firstPath, int variableCount, 
			int idSet, IMaskRenderingSurface captionID, int syncObject)
		{
			int[][] dest = (outputToken as PdfStripRenderingSurface<int>).Bitmap;

			int source_index = idInstance;
			int mcount = 0;
			byte[][] mask;

			// With no mask, a single row of 0xff sized to the source width is used, and mcount 0
			// keeps every row on it.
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
				// Given a mask, mcount 1 pairs mask row j with source row j.
				mask = (captionID as PdfGray8StripRenderingSurface).Bitmap;
			}

			for (int j = 0; j < firstPath; j++)
			{
				// The target row is j + idSet and the source row is j + valuesEnabled, each taken
				// relative to its own surface's Bounds.Y1.
				this.variableCount.ShowStub(this.rootUrl.Bitmap[j + idSet - this.rootUrl.Bounds.Y1],
					variableCount - this.rootUrl.Bounds.X1, rootUrl, dest[j + valuesEnabled - outputToken.Bounds.Y1],
					idInstance, mask[j * mcount], source_index);
			}
		}
	}
}
