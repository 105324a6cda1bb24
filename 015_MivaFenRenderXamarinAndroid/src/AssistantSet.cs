/*
 * Sends pixels to the blending routines in variableCollection for a surface of three bytes per
 * pixel, turning coordinates into byte offsets relative to the surface bounds. RebuildForm writes
 * coverage runs, SortPlugin writes packed ARGB spans, and AttachNetwork composites rows of a
 * four-byte surface through an optional mask.
 */
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Graphics.Color;
namespace MivaFen.Render.Xamarin.Android
{
	class AssistantSet: SymbolResolver
	{
		PdfByteRenderingSurface surface;
		byte [] tempBuffer;

		const int fileCounter=16384;
		
		internal AssistantSet(PdfByteRenderingSurface surface)
		{
			this.surface = surface;
			// The buffer holds four bytes per pixel, so one SortPlugin span may hold at most 16384
			// pixels.
			tempBuffer = new byte [fileCounter*4];
		}
		
		internal override void RebuildForm(
			BuilderEventArgs format)
		{
			
			int y= format.ReduceWindow;
			int numrun= format.SelectFunction();

			SymbolDictionary currentRun;
			// Runs are 1-based up to the count SelectFunction returns. For y=10, Y1=4,
			// nodePosition=100, x=7 and X1=2 the offset is (6*100+5)*3 = 1815.
			for(int i=1;i<=numrun;i++)
			{
				currentRun = format.logCollection[i];
                variableCollection.DetachCondition(surface.Bitmap,((y-surface.Bounds.Y1)*surface.nodePosition+(currentRun.timerPosition-surface.Bounds.X1))*3,currentRun.parentContainer,format.uriCollection,format.childFilter, currentRun.uriCount);
			}
		}
		internal override void SortPlugin(int x1, int y, int packed, int[]  color, int index, byte[] alpha, int alphaOffset)
		{
			
			for(int i=0;i<packed;i++)
			{
				// Channels are stored as R, G, B, then alpha.
				tempBuffer[4*i+3] = (byte)((color[index + i]  >> 24) & 0xFF);
				tempBuffer[4*i] = (byte)((color[index + i]  >> 16) & 0xFF);
				tempBuffer[4*i+1] = (byte)((color[index + i]  >> 8) & 0xFF);
				tempBuffer[4*i+2] = (byte)((color[index + i]  & 0xFF));
			}
			
            variableCollection.DetachCondition(surface.Bitmap, ((y-surface.Bounds.Y1)*surface.nodePosition+(x1-surface.Bounds.X1))*3 ,packed,tempBuffer, 0,alpha,alphaOffset);
			
		}

		internal override void AttachNetwork(
			PdfRenderingSurface bd, int originX, int originY, int countx, int county,
			int boxX0, int boxY0, IMaskRenderingSurface clip, int clipOriginY)
		{

			byte [] destBits=((PdfByteRenderingSurface)bd).Bitmap;
			
			int off = originX;
			int cStride = bd.nodePosition;
			
			byte [] clipBits;
			
			// Without a mask one fully opaque row is built, and zero stride and offset make every
			// row reuse it.
			if(clip==null)
			{
				
				clipOriginY=0;
				off=0;
				cStride=0;
				clipBits = new byte[bd.nodePosition];
				
				for(int i=0;i<bd.nodePosition;i++)
					clipBits[i]=255;
				
			}else
			{
				clipBits = ((PdfGray8RenderingSurface)clip).Bitmap;
			}
            for (int j = 0; j < county; j++) {
                variableCollection.DetachCondition(surface.Bitmap, ((j + boxY0 - surface.Bounds.Y1) * surface.nodePosition + (boxX0 - surface.Bounds.X1))  * 3 , countx,destBits, ((j+originY-bd.Bounds.Y1)*bd.nodePosition+originX) << 2, clipBits, j*cStride+off);
			}
		}	
	}
}
