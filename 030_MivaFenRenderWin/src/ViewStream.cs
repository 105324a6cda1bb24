/*
 * Draws into a surface backed by one flat int array. Positions are found as (y - Bounds.Y1) *
 * idSet + (x - Bounds.X1), with idSet as the row stride: Y1=10, stride 100, X1=0 and point (5, 12)
 * give 205. Token runs, colour spans and masked copies all use this indexing.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
	internal class ViewStream : ToolbarLoader
	{
		private PdfIntRenderingSurface rootUrl;

		internal ViewStream(PdfIntRenderingSurface outputToken)
		{
			this.rootUrl = outputToken;
		}

		internal override void DetachProject(ActivityStream outputToken)
		{
			int line = (int)outputToken.JoinDialog;
			int ct_line_toks = (int)outputToken.DeployMemory();

			for (int l = 1; l <= ct_line_toks; l++)
			{
				ProjectLayout l_tok = outputToken.syncObjectCollection[l];

				// Token entries from 1 through the count are drawn from the row index for
				// JoinDialog and the token's x.
				variableCount.ShowStub(this.rootUrl.Bitmap, (line - this.rootUrl.Bounds.Y1) * 
					this.rootUrl.idSet + (l_tok.outputToken - this.rootUrl.Bounds.X1), (int)l_tok.idInstance, outputToken.valuesCollection, outputToken.valuesInitialized, (int)l_tok.valuesEnabled);
			}
		}

		internal override void RebuildTextFile(int outputToken, int idInstance, int valuesEnabled, int[] rootUrl, int firstPath, byte[] variableCount, int idSet)
		{
			this.variableCount.ShowStub(this.rootUrl.Bitmap, 
				       (idInstance - this.rootUrl.Bounds.Y1) * this.rootUrl.idSet + (outputToken - this.rootUrl.Bounds.X1), valuesEnabled, rootUrl, firstPath, variableCount, idSet);
		}

		internal override void LoadVector(PdfRenderingSurface outputToken, int idInstance, int valuesEnabled, int rootUrl, int firstPath,int variableCount, 
			int idSet, Rendering.RenderingSurfaces.IMaskRenderingSurface captionID, int syncObject)
		{
			int[] dest = (outputToken as PdfIntRenderingSurface).Bitmap;

			int source_index = idInstance;
			// With a mask, one mask row is the same width as the source, so row j starts at j *
			// stride + idInstance.
			int mcount = outputToken.idSet;
			byte[] mask;

			// With no mask, one row of 0xff is used, and setting mcount and source_index to 0
			// makes every row start at index 0.
			if (captionID == null)
			{
				syncObject = 0;

				source_index = 0;
				mcount = 0;

				mask = new byte[outputToken.idSet];

				for (int l = 0; l < outputToken.idSet; l++)
				{
					mask[l] = 0xff;
				}
			}
			else
			{
				mask = (captionID as PdfGray8RenderingSurface).Bitmap;
			}

			for (int j = 0; j < firstPath; j++)
			{
				// The source index uses the source surface's own Bounds.Y1 and stride, which can
				// differ from this surface's.
				this.variableCount.ShowStub(this.rootUrl.Bitmap,
					(j + idSet - this.rootUrl.Bounds.Y1) * this.rootUrl.idSet + (variableCount - this.rootUrl.Bounds.X1), 
					rootUrl, dest, (j + valuesEnabled - outputToken.Bounds.Y1) * outputToken.idSet + idInstance,
					mask, j * mcount + source_index);
			}
		}
	}
}
