/*
 * Sends pixels to variableCollection.EnablePartition for a surface stored as one byte array per
 * row, at two bytes per pixel with grey before alpha. Each call picks the row by y minus Bounds.Y1
 * and doubles only the column offset. InsertDevice and SortPlugin average red, green and blue into
 * grey, RebuildForm writes coverage runs, and AttachNetwork composites rows through an optional
 * mask.
 */
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Graphics.Color;
namespace MivaFen.Render.Xamarin.Android
{
	class MenuHelper:SymbolResolver
	{
		PartitionType surface;
		//dalvik does not like to allocate dynamic arrays in the loop, temporary buffer allocation
		byte [] tempBuffer;

		const int fileCounter=65536;
		
		internal MenuHelper(PartitionType surface)
		{
			this.surface = surface;
			// The buffer holds two bytes per pixel, so one SortPlugin span may hold at most 65536
			// pixels.
			tempBuffer = new byte [fileCounter*2];
		}

        internal override int InsertDevice(int c)
        {
            byte a = (byte)((c >> 24) & 0xFF);
			byte r = (byte)((c >> 16) & 0xFF);
			byte g = (byte)((c >> 8 ) & 0xFF);
			byte b = (byte)((c)        & 0xFF);
			
			byte v= (byte)((r+g+b)/3);

			// 0x80FF0000 averages to 85 and returns (128<<8)|85 = 32853.
			return (a<<8)|v;
        }
		
		internal override void RebuildForm(
			BuilderEventArgs format)
		{
			
			int y= format.ReduceWindow;
			

			int numrun= format.SelectFunction();

			SymbolDictionary currentRun;
			byte [][] bd = surface.Bitmap;
			for(int i=1;i<=numrun;i++)
			{				
				currentRun = format.logCollection[i];
				// A run at x=7 with X1=2 starts at byte (7-2)<<1 = 10 of its row.
				variableCollection.EnablePartition(bd[y-surface.Bounds.Y1],(currentRun.timerPosition-surface.Bounds.X1) << 1 ,currentRun.parentContainer,format.uriCollection,format.childFilter, currentRun.uriCount);
			}
		}

		internal override void SortPlugin(int x1, int y, int packed, int[]  color, int index, byte[] alpha, int alphaOffset)
		{
			
			byte a,r,g,b;
			
			for(int i=0;i<packed;i++)
			{
				a = (byte)((color[index + i]  >> 24) & 0xFF);
				r = (byte)((color[index + i]  >> 16) & 0xFF);
				g = (byte)((color[index + i]  >> 8) & 0xFF);
				b= (byte)((color[index + i]  & 0xFF));
				
				tempBuffer[2*i] = (byte)((r+g+b)/3);
				tempBuffer[2*i+1] = a;
			}
			byte [][] bitmap= surface.Bitmap;
			variableCollection.EnablePartition(bitmap[y-surface.Bounds.Y1],(x1-surface.Bounds.X1) << 1 ,packed,tempBuffer, 0,alpha,alphaOffset);
			
		}
		internal override void AttachNetwork(
			PdfRenderingSurface bd, int originX, int originY, int countx, int county,
			int boxX0, int boxY0, IMaskRenderingSurface clip, int clipOriginY)
		{

			byte [][] destBits=((PartitionType)bd).Bitmap;
			int off = originX;
			int cStride = 0;
			
			byte [][] clipBits;
			
			// Without a mask, stride 0 makes every line read one opaque row. With a mask, stride 1
			// reads mask row j starting at column originX.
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
			
			byte [][] maskBits= surface.Bitmap;
			for (int j = 0; j < county; j++) {
				
				// Source rows are offset by originY-Bounds.Y1 and source columns by
				// originX-Bounds.X1, both in bd's own coordinates.
				variableCollection.EnablePartition(maskBits[j+boxY0-surface.Bounds.Y1],
				                   (boxX0-surface.Bounds.X1) << 1         ,
				                    countx  ,
				                   destBits[j+originY-bd.Bounds.Y1],
				                   (originX-bd.Bounds.X1) << 1    ,
				                   clipBits[j*cStride], off);
			}
		}
	}
}
