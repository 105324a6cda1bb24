/*
 * Sends pixels to variableCollection.GenerateWindow for a byte surface addressed at one byte per
 * pixel, while the colours it hands over are grey-and-alpha pairs of two bytes. InsertDevice and
 * SortPlugin average red, green and blue into grey. RebuildForm writes coverage runs, and
 * AttachNetwork composites a two-byte source through an optional mask.
 */
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Graphics.Color;
namespace MivaFen.Render.Xamarin.Android
{
	class ConfigEventArgs : SymbolResolver
	{
		PdfByteRenderingSurface surface;
		//dalvik does not like to allocate dynamic arrays in the loop, temporary buffer allocation
		byte [] tempBuffer;

		const int fileCounter=16384;
		
		internal ConfigEventArgs(PdfByteRenderingSurface surface)
		{
			this.surface = surface;
			// The buffer holds two bytes per pixel, capping one SortPlugin span at 16384 pixels.
			tempBuffer = new byte [fileCounter*2];
		}
		internal override int InsertDevice(int c)
		{
			byte a = (byte)((c >> 24) & 0xFF);
			byte r = (byte)((c >> 16) & 0xFF);
			byte g = (byte)((c >> 8 ) & 0xFF);
			byte b = (byte)((c)        & 0xFF);
			
			byte v= (byte)((r+g+b)/3);

			// For 0x40102030, v=(16+32+48)/3=32 and the result is (64<<8)|32 = 16416.
			return (a << 8) | v;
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
                // The destination offset is not scaled: y=10, Y1=4, nodePosition=100, x=7 and X1=2
                // give 6*100+5 = 605.
                variableCollection.GenerateWindow(surface.Bitmap, (y-surface.Bounds.Y1)*surface.nodePosition+(currentRun.timerPosition-surface.Bounds.X1) ,currentRun.parentContainer,format.uriCollection,format.childFilter, currentRun.uriCount);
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
			
            variableCollection.GenerateWindow(surface.Bitmap, (y-surface.Bounds.Y1)*surface.nodePosition+(x1-surface.Bounds.X1) ,packed,tempBuffer, 0,alpha,alphaOffset);
			
		}
		internal override void AttachNetwork(PdfRenderingSurface bd, int originX, int originY, int countx, int county,
			int boxX0, int boxY0, IMaskRenderingSurface clip, int clipOriginY)
		{

			byte [] destBits=((PdfByteRenderingSurface)bd).Bitmap;
			
			int off = originX;
			int cStride = bd.nodePosition;
			
			byte [] clipBits;
			
			// With no mask one row of 255s is built, and zero stride and offset make all rows read
			// it.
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
                // The source offset is doubled because bd holds two bytes per pixel.
                variableCollection.GenerateWindow(surface.Bitmap, (j+boxY0-surface.Bounds.Y1)*surface.nodePosition+(boxX0-surface.Bounds.X1)    ,countx    , destBits, ((j+originY-bd.Bounds.Y1)*bd.nodePosition+originX) << 1   , clipBits, j*cStride+off);
			}
		}
	}
}
