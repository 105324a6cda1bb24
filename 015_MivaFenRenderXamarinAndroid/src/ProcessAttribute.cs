/*
 * Keeps a surface as one flat byte array with four bytes per pixel in ARGB order, laid out row by
 * row, with the width held in userDataHeader and the height in lastQuery. ReduceActivity sets up
 * that array and the bounds, and CreateCompatibleSurface copies a sub-rectangle whose offsets are
 * taken relative to Bounds.X1 and Bounds.Y1. ConvertFromRgba moves each pixel's last byte to the
 * front, turning RGBA into ARGB. When ReplaceToolbar is set, it then blends partly transparent
 * pixels onto white and makes fully transparent ones all 255; for example, alpha 128 with green 0
 * gives (128*0+32640)>>8 = 127. AllocateDrive and ReadProcessedImageLine both rotate the bytes
 * back to RGBA for output.
 */
using System;
namespace MivaFen.Render.Xamarin.Android{internal	class ProcessAttribute:MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface{internal
ProcessAttribute(int width,int height):this(0,0,width,height){}internal ProcessAttribute(){ReduceActivity(0,0,0,0);}internal
ProcessAttribute(int x,int y,int width,int height){ReduceActivity(x,y,width,height);}internal
override void ReduceActivity(int x,int y,int width,int height){hasAlphaChannel=true;userDataHeader=width;lastQuery=height;bitmap=new byte[width*height*4];channelCount=4;type=MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurfaceType.ArgbByte;Bounds=new MivaFen.Rendering.Core.BoundingBox(x,y,x+userDataHeader,y+lastQuery);}internal
override void UnregisterPane(int count){nextWrapper=new ViewFactory[count];for(int i=0;i<count;i++){nextWrapper[i]=new ViewFactory(this);}}public
override void ConvertFromRgba(){byte last;for(int i=0;i<bitmap.Length;i+=4){last=	bitmap[i+3];bitmap[i+3]=bitmap[i+2];bitmap[i+2]=bitmap[i+1];bitmap[i+1]=bitmap[i];bitmap[i]=last;}if(ReplaceToolbar){byte g,b,a;int temp;for(int i=0;i<bitmap.Length;i+=4){a=bitmap[i];if(a<255){if(a==0){bitmap[i]=bitmap[i+1]=	bitmap[i+2]=bitmap[i+3]=	255;}	else{g=bitmap[i+1];b=bitmap[i+2];last=	bitmap[i+3];temp=(256-a)*255;g=	(byte)(a*g+temp>>8);b=(byte)(a*b+temp>>8);last=	(byte)(a*last+temp>>8);bitmap[i]=255;bitmap[i+1]=	g;bitmap[i+2]=b;bitmap[i+3]=	last;}}}}}[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]	public
override MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface CreateCompatibleSurface(int x,int y,
int width,int height,bool copyData){ProcessAttribute newExtendedBitmap=new ProcessAttribute(x,y,width,height);if(copyData){for(int row=0;
row<height;row++){System.Array.Copy(bitmap,((y-Bounds.Y1+row)*userDataHeader+(x-Bounds.X1))*4,newExtendedBitmap.bitmap
,row*width*4,width*4);}}return newExtendedBitmap;}[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]	public
override void Clear(byte r,byte g,byte b,byte a){for(int i=0;i<bitmap.Length;i+=4){bitmap[i]=r;bitmap[i+1]=	g;bitmap[i+2]=b;bitmap[i+3]=	a;}}internal
override void AllocateDrive(System.IO.Stream outputStream){int mainOffset=0;byte[]rGBAImageRow=new byte[4*userDataHeader];int rowOffset;for
(int l=0;l<lastQuery;l++){mainOffset=4*l*userDataHeader;for(rowOffset=0;rowOffset<userDataHeader;rowOffset
++){rGBAImageRow[4*rowOffset]=bitmap[mainOffset+1];rGBAImageRow[4*rowOffset+1]=	bitmap[mainOffset+2];rGBAImageRow[4*rowOffset+2]=bitmap[mainOffset+3];rGBAImageRow[4*rowOffset+3]=bitmap[mainOffset];mainOffset+=4;}outputStream.Write(rGBAImageRow,0,rGBAImageRow.Length);}}
/// <summary>
/// The check passes when the requested size fits in the current array, whatever width the array was
/// built with, so a 100 by 50 request needs at least 20000 bytes.
/// </summary>
internal override bool RegisterAction(int width,int height){return width*height*4<=	bitmap.Length;}internal
override void PrintActivity(object data){bitmap=(byte[])data;}[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
public override void ReadProcessedImageLine(int y,byte[]buffer,int offset,int count){int length=Bounds.Width*	4;System.Buffer.BlockCopy(	Bitmap,y*length,buffer,offset,length);byte b;for(int j=offset;j<length+offset;j+=4){b=buffer[j];buffer[	j]=buffer[j+1];buffer[j+1]=buffer[j+2];buffer[j+2]=	buffer[j+3];buffer[j+3]=b;}}}}
