/*
 * Sends pixels to variableCollection.DetachCondition for a surface stored as one byte array per
 * row at three bytes per pixel, selecting the row by y minus Bounds.Y1 and tripling the column
 * offset. SortPlugin first unpacks ARGB into four-byte R, G, B, A groups. RebuildForm writes
 * coverage runs, and AttachNetwork composites rows of a four-byte source through an optional mask.
 */
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Graphics.Color;

namespace MivaFen.Render.Xamarin.Android
{
	class PluginResolver:SymbolResolver
	{
		PdfStripRenderingSurface<byte> surface;
		

		byte [] tempBuffer;

		const int fileCounter=65536;
		
		internal PluginResolver(PdfStripRenderingSurface<byte> surface)
		{
			this.surface = surface;
			// The buffer holds four bytes per pixel, so one SortPlugin span may hold at most 65536
			// pixels.
			tempBuffer = new byte [fileCounter*4];
		}
		
		internal override void RebuildForm(
			BuilderEventArgs format)
		{
			int y= format.ReduceWindow;
			int numrun= format.SelectFunction();

			SymbolDictionary currentRun;
			for(int i=1;i<=numrun;i++)
			{				
				currentRun = format.logCollection[i];
				// A run at x=7 with X1=2 starts at byte (7-2)*3 = 15 of row y-Y1.
				variableCollection.DetachCondition(surface.Bitmap[y-surface.Bounds.Y1],(currentRun.timerPosition-surface.Bounds.X1)*3,currentRun.parentContainer,format.uriCollection,format.childFilter, currentRun.uriCount);
			}
		}
		internal override void SortPlugin(int x1, int y, int packed, int[]  color, int index, byte[] alpha, int alphaOffset)
		{
			
			for(int i=0;i<packed;i++)
			{
				tempBuffer[4*i+3] = (byte)((color[index + i]  >> 24) & 0xFF);
				tempBuffer[4*i] = (byte)((color[index + i]  >> 16) & 0xFF);
				tempBuffer[4*i+1] = (byte)((color[index + i]  >> 8) & 0xFF);
				tempBuffer[4*i+2] = (byte)((color[index + i]  & 0xFF));
			}
			
			variableCollection.DetachCondition(surface.Bitmap[y-surface.Bounds.Y1],(x1-surface.Bounds.X1)*3,packed,tempBuffer, 0,alpha,alphaOffset);
			
		}

		internal override void AttachNetwork(
			PdfRenderingSurface bd, int originX, int originY, int countx, int county,
			int boxX0, int boxY0, IMaskRenderingSurface clip, int clipOriginY)
		{

			byte [][] destBits=((PdfStripRenderingSurface<byte>)bd).Bitmap;
			int off = originX;
			int cStride = 0;
			byte [][] clipBits;
			
			// Without a mask, stride 0 lets one opaque row serve every line. With a mask, stride 1
			// reads mask row j from column originX.
			if(clip==null)
			{
				
				clipOriginY=0;
				off=0;
				clipBits = new byte[1][];
				clipBits [0]= new byte[bd.nodePosition];
				
				for(int i=0;i<bd.nodePosition;i++)
					clipBits[0][i]=255;
				
			}else
			{
				cStride=1;
				clipBits = ((PdfGray8StripRenderingSurface)clip).Bitmap;
			}
			for (int j = 0; j < county; j++) {
				
				// The source column offset is originX*4 and is not shifted by bd.Bounds.X1.
				variableCollection.DetachCondition(surface.Bitmap[j+boxY0-surface.Bounds.Y1],
				                   (boxX0-surface.Bounds.X1)*3         ,
				                    countx  ,
				                   destBits[j+originY-bd.Bounds.Y1],
				                   originX << 2    ,
				                   clipBits[j*cStride], off);
			}
		}
	}
}
