using System;
namespace MivaFen.Render.Xamarin.Android{internal	class FormProvider:MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte>{internal
FormProvider(int width,int height):this(0,0,width,height){}internal FormProvider():this(0,0,0,0){}internal
FormProvider(int x,int y,int width,int height):this(null,x,y,width,height){}[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
internal FormProvider(byte[][]stripes,int x,int y,int width,int height):base(stripes,x,y,width,height){type=MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurfaceType.Gray8;pixelSize=2;if(stripes==null){ReduceActivity(x,y,width,height);}hasAlphaChannel=true;channelCount=1;}internal
override void UnregisterPane(int count){nextWrapper=new TemplateInvoker[count];for(int i=0;i<count;i++){nextWrapper[i]=new TemplateInvoker(this);}}internal
override void ReduceActivity(int x,int y,int width,int height){base.ReduceActivity(x,y,width,height);}[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
public override void Clear(byte r,byte g,byte b,byte a){byte gray=(byte)(	(r+g+b)/3);foreach(byte[]stripe in Bitmap){for(int i=0;i<stripe.Length;i+=pixelSize){stripe[	i]=gray;stripe[i+1]=a;}}}public
override void SetColorForOpaquePixels(int argb){byte r=(byte)(argb>>16&255);byte g=(byte)(argb>>8&255);byte b=(byte)(argb&255);byte Gray=(byte)(	(r+g+b)/3);foreach(byte[]stripe in Bitmap){for(int j=0;j<stripe.Length;j+=pixelSize){if(stripe[j+1]!=0){stripe[j]=Gray;}}}}internal
override void DisableIcon(){}internal override bool RegisterAction(int width,int height){byte[][]stripes=Bitmap;return stripes.Length>=height&&
!(stripes[0].Length<width*pixelSize);}[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
public override MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface CreateCompatibleSurface(int x,
int y,int width,int height,bool copyData){FormProvider newExtendedBitmap=new FormProvider(x,y,width,height);if(copyData){byte[][]srcData=Bitmap
;byte[][]destData=newExtendedBitmap.Bitmap;for(int row=0;row<height;row++){System.Array.Copy(	srcData[y-Bounds.Y1+row],(x-Bounds.X1)*	2,destData[row],0,width*2);}}return newExtendedBitmap;}[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
public override void AdjustAlpha(byte alpha){foreach(byte[]stripe in Bitmap){for(int i=0;i<stripe.Length;i+=2){stripe[	i+1]=(byte)(255+stripe[i+1]*alpha>>8);}}}}}
