/*
 * Renders a run of destination pixels from an RGB image by bilinear sampling: for each pixel it
 * reads a fixed-point source position, blends the four surrounding samples, and writes an ARGB
 * value with a fixed alpha.
 */
using MivaFen.Content;
using MivaFen.Core;
namespace MivaFen.Render.Win
{
	internal class RgbImageBilinearRenderer:ViewScope
	{
		internal RgbImageBilinearRenderer(PdfVisualImage image,WindowEditor mapper,byte alpha):base(image,mapper,alpha)
		{
			currentCategory=3;
		}
		internal override void ShowMenuItem(int[] pixels,int offset,int x,int y,int count)
		{
			parentTimer.EditMethod(x+childOutput,y+rootLog,count);
			byte[] data=(outputPosition.ImageStream as PdfImageStream).Strips[0];
			int width=outputPosition.Width;
			int height=outputPosition.Height;
			int[] sum=new int[3];
			do
			{
				int index;
				int fx=0;
				int fy=0;
				// fx and fy carry 8 fractional bits: the shift gives the integer sample position
				// and the mask gives the fraction.
				parentTimer.BuildReference(ref fx,ref fy);
				fx-=wrapperMap;
				fy-=colorInstance;
				int px=fx>>8;
				int py=fy>>8;
				// 0x8000 is half of the 1<<16 divisor applied by the final shifts, so they round
				// instead of truncating.
				sum[0]=sum[1]=sum[2]=0x8000;
				fx&=255;
				fy&=255;
				int weight;
				// Neighbour coordinates are clamped into the image, so pixels past an edge repeat
				// the border sample.
				int sx=px;
				if(sx<0)
					sx=0;
				if(sx>=width)
					sx=width-1;
				int sy=py;
				if(sy<0)
					sy=0;
				if(sy>=height)
					sy=height-1;
				// Rows are read from Height-sy-1, so source row 0 sits at the end of the strip;
				// each sample spans currentCategory (3) bytes.
				index=((outputPosition.Height-sy-1)*width+sx)*currentCategory;
				weight=(currentVersion-fx)*(currentVersion-fy);
				sum[0]+=weight*data[index++];
				sum[1]+=weight*data[index++];
				sum[2]+=weight*data[index];
				sx=px+1;
				if(sx<0)
					sx=0;
				if(sx>=width)
					sx=width-1;
				index=((outputPosition.Height-sy-1)*width+sx)*currentCategory;
				weight=fx*(currentVersion-fy);
				sum[0]+=weight*data[index++];
				sum[1]+=weight*data[index++];
				sum[2]+=weight*data[index];
				sx=px;
				if(sx<0)
					sx=0;
				if(sx>=width)
					sx=width-1;
				sy=py+1;
				if(sy<0)
					sy=0;
				if(sy>=height)
					sy=height-1;
				if(sy>=height)
					sy=height-1;
				index=((outputPosition.Height-sy-1)*width+sx)*currentCategory;
				weight=(currentVersion-fx)*fy;
				sum[0]+=weight*data[index++];
				sum[1]+=weight*data[index++];
				sum[2]+=weight*data[index];
				sx=px+1;
				if(sx<0)
					sx=0;
				if(sx>=width)
					sx=width-1;
				index=((outputPosition.Height-sy-1)*width+sx)*currentCategory;
				weight=fx*fy;
				sum[0]+=weight*data[index++];
				sum[1]+=weight*data[index++];
				sum[2]+=weight*data[index];
				pixels[offset]=(generatorEnabled<<24)+((sum[0]>>16)<<16)+((sum[1]>>16)<<8)+(sum[2]>>16);
				offset++;
				parentTimer=WindowEditor.DisposeDrive(parentTimer);
				count--;
			}
			while(count>0);
		}
	}
}
