/*
 * Blends source pixels onto a destination span in place through a per-pixel coverage mask. Four
 * JoinNode overloads cover packed ints (alpha, red, green, blue from the top byte down) and byte
 * arrays of four bytes per pixel in red, green, blue, alpha order, each taking either a source
 * span or one solid color. All four share the same per-pixel steps: each color channel goes
 * through BlendChannel and the alphas combine as a union.
 */
namespace MivaFen.Render.Mono
{
internal class MenuManager : BookmarkEditor
{
public MenuManager(){}
/// <summary>
/// Blends one channel whose backdrop and source values are already scaled by their alphas, in 0..1.
/// The branch is chosen by 2·source against sourceAlpha, then by 8·backdrop against backdropAlpha,
/// and backdropAlpha must be nonzero. Example: backdrop 0.5, source 0.25 and both alphas 1 take the
/// first branch, giving 0.5·(1 + 0.5·(0.5 − 1)) = 0.375.
/// </summary>
private static double BlendChannel(double backdrop,double source,double sourceAlpha,double backdropAlpha)
{
if(2.0*source<sourceAlpha)
{
return backdrop*(sourceAlpha+(1.0-backdrop/backdropAlpha)*(2.0*source-sourceAlpha))+source*(1.0-backdropAlpha)+backdrop*(1.0-sourceAlpha);
}
if(8.0*backdrop<=backdropAlpha)
{
return backdrop*(sourceAlpha+(1.0-backdrop/backdropAlpha)*(2.0*source-sourceAlpha)*(3.0-8.0*backdrop/backdropAlpha))+source*(1.0-backdropAlpha)+backdrop*(1.0-sourceAlpha);
}
// In every branch the last two terms keep the unblended parts, so sourceAlpha 0 with source 0
// returns the backdrop unchanged.
return backdrop*sourceAlpha+(System.Math.Sqrt(backdrop/backdropAlpha)*backdropAlpha-backdrop)*(2.0*source-sourceAlpha)+source*(1.0-backdropAlpha)+backdrop*(1.0-sourceAlpha);
}
/// <summary>
/// Pixel i of source and destination sits at its offset plus i and pairs with mask byte
/// maskOffset+i. A zero mask byte or a zero source alpha leaves the destination pixel as it was.
/// </summary>
internal override void JoinNode(int[] destination,int destinationOffset,int count,int[] source,int sourceOffset,byte[] mask,int maskOffset)
{
for(int i=0;i<count;i++)
{
byte coverage=mask[maskOffset+i];
if(coverage!=0)
{
int sourcePixel=source[sourceOffset+i];
byte sourceAlpha=(byte)((sourcePixel>>24)&0xff);
byte sourceRed=(byte)((sourcePixel>>16)&0xff);
byte sourceGreen=(byte)((sourcePixel>>8)&0xff);
byte sourceBlue=(byte)(sourcePixel&0xff);
// Channels are scaled by coverage only, so the stored source channels count as already
// premultiplied. 65025 is 255·255, so red 200 at coverage 255 gives about 0.784.
double red=sourceRed*coverage/65025.0;
double green=sourceGreen*coverage/65025.0;
double blue=sourceBlue*coverage/65025.0;
double alpha=sourceAlpha*coverage/65025.0;
if(alpha>0.0)
{
int destinationPixel=destination[destinationOffset+i];
byte destinationAlpha=(byte)((destinationPixel>>24)&0xff);
byte destinationRed=(byte)((destinationPixel>>16)&0xff);
byte destinationGreen=(byte)((destinationPixel>>8)&0xff);
byte destinationBlue=(byte)(destinationPixel&0xff);
// A zero destination alpha becomes 1/255, so the backdrop/backdropAlpha division in BlendChannel
// never divides by zero.
double backdropAlpha=(destinationAlpha==0?1:destinationAlpha)/255.0;
if(coverage<255)
{
// Approximates sourceAlpha·coverage/255 for the result alpha only: 255 at coverage 128 gives
// (32640+255)>>8 = 128. The double alpha was computed before this step.
sourceAlpha=(byte)((sourceAlpha*coverage+255)>>8);
}
// Adding 0.5 before the byte cast rounds to the nearest 0..255 value.
byte resultRed=(byte)(BlendChannel(destinationRed/255.0,red,alpha,backdropAlpha)*255.0+0.5);
byte resultGreen=(byte)(BlendChannel(destinationGreen/255.0,green,alpha,backdropAlpha)*255.0+0.5);
byte resultBlue=(byte)(BlendChannel(destinationBlue/255.0,blue,alpha,backdropAlpha)*255.0+0.5);
// Alpha union sa + da − sa·da/255: 128 over 255 gives 255, and 128 over 0 gives 128.
byte resultAlpha=(byte)(sourceAlpha+destinationAlpha-((sourceAlpha*destinationAlpha+255)>>8));
destination[destinationOffset+i]=(resultAlpha<<24)+(resultRed<<16)+(resultGreen<<8)+resultBlue;
}
}
}
}
internal override void JoinNode(int[] destination,int destinationOffset,int count,int color,byte[] mask,int maskOffset)
{
byte colorAlpha=(byte)((color>>24)&0xff);
byte colorRed=(byte)((color>>16)&0xff);
byte colorGreen=(byte)((color>>8)&0xff);
byte colorBlue=(byte)(color&0xff);
for(int i=0;i<count;i++)
{
byte coverage=mask[maskOffset+i];
if(coverage!=0)
{
double red=colorRed*coverage/65025.0;
double green=colorGreen*coverage/65025.0;
double blue=colorBlue*coverage/65025.0;
double alpha=colorAlpha*coverage/65025.0;
if(alpha>0.0)
{
int destinationPixel=destination[destinationOffset+i];
byte destinationAlpha=(byte)((destinationPixel>>24)&0xff);
byte destinationRed=(byte)((destinationPixel>>16)&0xff);
byte destinationGreen=(byte)((destinationPixel>>8)&0xff);
byte destinationBlue=(byte)(destinationPixel&0xff);
double backdropAlpha=(destinationAlpha==0?1:destinationAlpha)/255.0;
// Reset from the color for each pixel, so one pixel's coverage scaling does not carry into the
// next.
byte sourceAlpha=colorAlpha;
if(coverage<255)
{
sourceAlpha=(byte)((colorAlpha*coverage+255)>>8);
}
byte resultRed=(byte)(BlendChannel(destinationRed/255.0,red,alpha,backdropAlpha)*255.0+0.5);
byte resultGreen=(byte)(BlendChannel(destinationGreen/255.0,green,alpha,backdropAlpha)*255.0+0.5);
byte resultBlue=(byte)(BlendChannel(destinationBlue/255.0,blue,alpha,backdropAlpha)*255.0+0.5);
byte resultAlpha=(byte)(sourceAlpha+destinationAlpha-((sourceAlpha*destinationAlpha+255)>>8));
destination[destinationOffset+i]=(resultAlpha<<24)+(resultRed<<16)+(resultGreen<<8)+resultBlue;
}
}
}
}
/// <summary>
/// Offsets here count bytes: pixel i spans offset+4·i to offset+4·i+3, while the mask still has one
/// byte per pixel.
/// </summary>
internal override void JoinNode(byte[] destination,int destinationOffset,int count,byte[] source,int sourceOffset,byte[] mask,int maskOffset)
{
for(int i=0;i<count;i++)
{
byte coverage=mask[maskOffset+i];
if(coverage!=0)
{
byte sourceRed=source[sourceOffset+4*i];
byte sourceGreen=source[sourceOffset+4*i+1];
byte sourceBlue=source[sourceOffset+4*i+2];
byte sourceAlpha=source[sourceOffset+4*i+3];
double red=sourceRed*coverage/65025.0;
double green=sourceGreen*coverage/65025.0;
double blue=sourceBlue*coverage/65025.0;
double alpha=sourceAlpha*coverage/65025.0;
if(alpha>0.0)
{
byte destinationRed=destination[destinationOffset+4*i];
byte destinationGreen=destination[destinationOffset+4*i+1];
byte destinationBlue=destination[destinationOffset+4*i+2];
byte destinationAlpha=destination[destinationOffset+4*i+3];
double backdropAlpha=(destinationAlpha==0?1:destinationAlpha)/255.0;
if(coverage<255)
{
sourceAlpha=(byte)((sourceAlpha*coverage+255)>>8);
}
byte resultRed=(byte)(BlendChannel(destinationRed/255.0,red,alpha,backdropAlpha)*255.0+0.5);
byte resultGreen=(byte)(BlendChannel(destinationGreen/255.0,green,alpha,backdropAlpha)*255.0+0.5);
byte resultBlue=(byte)(BlendChannel(destinationBlue/255.0,blue,alpha,backdropAlpha)*255.0+0.5);
byte resultAlpha=(byte)(sourceAlpha+destinationAlpha-((sourceAlpha*destinationAlpha+255)>>8));
destination[destinationOffset+4*i]=resultRed;
destination[destinationOffset+4*i+1]=resultGreen;
destination[destinationOffset+4*i+2]=resultBlue;
destination[destinationOffset+4*i+3]=resultAlpha;
}
}
}
}
/// <summary>
/// The solid color is unpacked from the packed-int bit layout, even though the destination bytes
/// are red, green, blue, alpha.
/// </summary>
internal override void JoinNode(byte[] destination,int destinationOffset,int count,int color,byte[] mask,int maskOffset)
{
byte colorAlpha=(byte)((color>>24)&0xff);
byte colorRed=(byte)((color>>16)&0xff);
byte colorGreen=(byte)((color>>8)&0xff);
byte colorBlue=(byte)(color&0xff);
for(int i=0;i<count;i++)
{
byte coverage=mask[maskOffset+i];
if(coverage!=0)
{
double red=colorRed*coverage/65025.0;
double green=colorGreen*coverage/65025.0;
double blue=colorBlue*coverage/65025.0;
double alpha=colorAlpha*coverage/65025.0;
if(alpha>0.0)
{
byte destinationRed=destination[destinationOffset+4*i];
byte destinationGreen=destination[destinationOffset+4*i+1];
byte destinationBlue=destination[destinationOffset+4*i+2];
byte destinationAlpha=destination[destinationOffset+4*i+3];
double backdropAlpha=(destinationAlpha==0?1:destinationAlpha)/255.0;
byte sourceAlpha=colorAlpha;
if(coverage<255)
{
sourceAlpha=(byte)((colorAlpha*coverage+255)>>8);
}
byte resultRed=(byte)(BlendChannel(destinationRed/255.0,red,alpha,backdropAlpha)*255.0+0.5);
byte resultGreen=(byte)(BlendChannel(destinationGreen/255.0,green,alpha,backdropAlpha)*255.0+0.5);
byte resultBlue=(byte)(BlendChannel(destinationBlue/255.0,blue,alpha,backdropAlpha)*255.0+0.5);
byte resultAlpha=(byte)(sourceAlpha+destinationAlpha-((sourceAlpha*destinationAlpha+255)>>8));
destination[destinationOffset+4*i]=resultRed;
destination[destinationOffset+4*i+1]=resultGreen;
destination[destinationOffset+4*i+2]=resultBlue;
destination[destinationOffset+4*i+3]=resultAlpha;
}
}
}
}
}
}
