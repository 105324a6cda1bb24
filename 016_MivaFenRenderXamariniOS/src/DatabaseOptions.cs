/*
 * Implements a byte rendering surface that stores four bytes per pixel in one array of
 * width*height*4 bytes. Every constructor ends in CleanPartition, which sets the dimensions,
 * allocates the array and sets Bounds. ConvertFromRgba rotates pixels into A,R,G,B order and can
 * flatten transparency onto white, while ResolvePartition and ReadProcessedImageLine rotate them
 * back to R,G,B,A on output. CreateCompatibleSurface copies a sub-rectangle into a new surface,
 * using the width held in fontList as the row stride.
 */
using MivaFen;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.RenderingSurfaces;
using System;
using UIKit;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class DatabaseOptions : PdfByteRenderingSurface
	{
		internal DatabaseOptions(int width, int height) : this(0, 0, width, height)
		{
		}

		internal DatabaseOptions()
		{
			CleanPartition(0, 0, 0, 0);
		}

		internal DatabaseOptions(int x, int y, int width, int height)
		{
			CleanPartition(x, y, width, height);
		}

		internal override void CleanPartition(int x, int y, int width, int height)
		{
			hasAlphaChannel=true;
			fontList=width;
			optionsCache=height;
			// The array is always newly allocated, so calling this again discards existing pixels.
			bitmap=new byte[width * height * 4];
			channelCount=4;
			type=PdfRenderingSurfaceType.ArgbByte;
			Bounds=new MivaFen.Rendering.Core.BoundingBox(x, y, x+fontList, y+optionsCache);
		}

		internal override void ToggleXmlFile(int count)
		{
			generatorToken=new ClientStream[count];
			for(int i=0;i<count;i++)
			{
				generatorToken[i]=new ClientStream(this);
			}
		}

		public override void ConvertFromRgba()
		{
			// Rotates each pixel right by one byte, so R,G,B,A becomes A,R,G,B.
			for(int i=0;i<bitmap.Length;i+=4)
			{
				byte last=bitmap[i+3];
				bitmap[i+3]=bitmap[i+2];
				bitmap[i+2]=bitmap[i+1];
				bitmap[i+1]=bitmap[i];
				bitmap[i]=last;
			}
			if(ToggleImage)
			{
				byte red, green, blue, alpha;
				int background;
				for(int j=0;j<bitmap.Length;j+=4)
				{
					alpha=bitmap[j];
					if(alpha<255)
					{
						if(alpha==0)
						{
							bitmap[j]=bitmap[j+1]=bitmap[j+2]=bitmap[j+3]=255;
						}
						else
						{
							red=bitmap[j+1];
							green=bitmap[j+2];
							blue=bitmap[j+3];
							// Blends over white: each channel becomes
							// (alpha*c+(256-alpha)*255)>>8, which is at most 65280>>8=255 and so
							// fits a byte. For example, alpha 128 and red 0 give 32640>>8=127.
							background=(256-alpha)*0xff;
							red=(byte)(alpha*red+background>>8);
							green=(byte)(alpha*green+background>>8);
							blue=(byte)(alpha*blue+background>>8);
							bitmap[j]=255;
							bitmap[j+1]=red;
							bitmap[j+2]=green;
							bitmap[j+3]=blue;
						}
					}
				}
			}
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
		{
			DatabaseOptions surface=new DatabaseOptions(x, y, width, height);

			if(copyData)
			{
				for(int row=0;row<height;row++)
				{
					// Offsets are relative to this surface's origin. With Bounds at (10,20), width
					// 100, x=15 and y=22, row 0 starts at (2*100+5)*4=820. The rectangle must lie
					// inside Bounds or Array.Copy throws.
					Array.Copy(bitmap, ((y-Bounds.Y1+row)*fontList+(x-Bounds.X1))*4, surface.bitmap, (row*width)*4, width*4);
				}
			}
			return surface;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override void Clear(byte r, byte g, byte b, byte a)
		{
			for(int i=0;i<bitmap.Length;i+=4)
			{
				bitmap[i]=r;
				bitmap[i+1]=g;
				bitmap[i+2]=b;
				bitmap[i+3]=a;
			}
		}

        internal override void ResolvePartition(System.IO.Stream stream)
		{
				int offset=0;
				byte[] line=new byte[4*fontList];
				for(int x, y=0;y<(optionsCache);y++)
				{
					offset=y*(4*fontList);
					for(x=0;x<(fontList);x++)
					{
						// Turns stored A,R,G,B into R,G,B,A. One line buffer is reused for every
						// row.
						line[4*x]=bitmap[offset+1];
						line[4*x+1]=bitmap[offset+2];
						line[4*x+2]=bitmap[offset+3];
						line[4*x+3]=bitmap[offset];
						offset+=4;
					}
					stream.Write(line, 0,(int) line.Length);
				}
		}

		internal override bool Find(int width, int height)
		{
			// True when the current array holds width*height pixels; for example, 10x10 needs 400
			// bytes.
			return width*height*4<=bitmap.Length;
		}

		internal override void GenerateCondition(object data)
		{
			bitmap=(byte[]) data;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
		{
			int lineLength=Bounds.Width*4;

			// Row y counts from the start of the array, not from Bounds.Y1. The loop below turns
			// A,R,G,B into R,G,B,A.
			Buffer.BlockCopy(Bitmap, y*lineLength, buffer, offset, lineLength);

			byte first;

			for(int i=offset;i<lineLength+offset;i += 4)
			{
				first=buffer[i];
				buffer[i]=buffer[i+1];
				buffer[i+1]=buffer[i+2];
				buffer[i+2]=buffer[i+3];
				buffer[i+3]=first;
			}
		}

	}
}
