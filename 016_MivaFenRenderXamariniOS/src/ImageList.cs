/*
 * Composites source pixels onto a destination buffer with the multiply blend. Each method walks
 * childId pixels and skips any whose mask byte is zero or whose masked source alpha is zero. It
 * then premultiplies source and destination, mixes them as Sc*Dc + Sc*(1-Da) + Dc*(1-Sa) and
 * writes the result back in place. The overloads differ in pixel layout (packed ARGB ints,
 * four-byte RGBA, opaque RGB bytes, opaque gray bytes, gray-alpha pairs) and in whether the source
 * is a per-pixel array or one packed colour. Channel math is 0 to 255 fixed point, with (x*y +
 * 255) >> 8 standing in for x*y/255.
 */
using MivaFen;
using MivaFen.Advanced;
using MivaFen.Graphics;
using MivaFen.Functions;
    

namespace MivaFen.Render.Xamarin.iOS
{
	/// <summary>
	/// Declares no fields. Every override reads and writes only the buffers and offsets passed to
	/// it, so a call's result depends on nothing but its arguments.
	/// </summary>
	internal class ImageList : FileScope
    {
        public ImageList()
		{
		}

/// <summary>
/// Per-pixel ARGB source onto an ARGB destination, both int arrays packed as alpha in bits 24 to
/// 31, then red, green and blue down to bits 0 to 7. nodeInitialized from nextData is the
/// destination, sessionLength from containerSet the source, and syncObjectSet from userDataHeader
/// holds one mask byte per pixel. childId is the pixel count, and each of the three ranges must
/// hold that many entries or the indexing throws.
/// </summary>
internal override void BatchBuildLine(int[] nodeInitialized, int nextData, int childId, int[] 
sessionLength, int containerSet, byte[] syncObjectSet, int userDataHeader)
{unchecked{byte dstAlpha, dstRed, dstGreen, dstBlue, dstRedPre, dstGreenPre, dstBluePre, srcAlpha, srcRed, srcGreen, srcBlue, srcRedPre, srcGreenPre, srcBluePre;
// A mask byte of zero leaves that destination pixel exactly as it was, and the source is not read
// at all.
for(int index=0; index<childId; index++)
{if(syncObjectSet[userDataHeader + index]!=0)
{srcAlpha=(byte) ((sessionLength[containerSet + index]>>24) & 255);
	srcRed=(byte) ((sessionLength[containerSet + index]>>16) & 255);
	srcGreen=(byte) ((sessionLength[containerSet + index]>>8) & 255);
	srcBlue=(byte) (sessionLength[containerSet + index] & 255);
       // A mask of 255 is full coverage and skips the scale. Otherwise alpha becomes about
       // srcAlpha*mask/255: alpha 200 with mask 128 gives (25600 + 255) >> 8 = 100.
       if(syncObjectSet[userDataHeader + index]<255)
            {srcAlpha=(byte) ((srcAlpha * syncObjectSet[userDataHeader + index] + 255)>>8);
            }
            
        // Because of the +255 rounding, a nonzero alpha times a nonzero mask stays at least 1.
        // This test therefore only drops pixels whose source alpha was already 0, and those leave
        // the destination unchanged.
        if(srcAlpha!=0)
        {srcRedPre=(byte) ((srcRed * srcAlpha + 255)>>8);
            srcGreenPre=(byte) ((srcGreen * srcAlpha + 255)>>8);
            srcBluePre=(byte) ((srcBlue * srcAlpha + 255)>>8);
            // The destination is unpacked only once the source is known to contribute, so skipped
            // pixels cost no destination reads.
            dstAlpha=(byte) ((nodeInitialized[nextData + index]>>24) & 255);
            dstRed=(byte) ((nodeInitialized[nextData + index]>>16) & 255);
            dstGreen=(byte) ((nodeInitialized[nextData + index]>>8) & 255);
            dstBlue=(byte) (nodeInitialized[nextData + index] & 255);
            // A fully transparent destination has nothing to multiply against. The else branch
            // then stores the masked source as it is.
            if(dstAlpha!=0)
            {dstRedPre=(byte) ((dstRed * dstAlpha + 255)>>8);
            dstGreenPre=(byte) ((dstGreen * dstAlpha + 255)>>8);
            dstBluePre=(byte) ((dstBlue * dstAlpha + 255)>>8);
            // invSrcAlpha is 1 - Sa in fixed point. It weights the part of the destination the
            // source leaves uncovered.
            byte invSrcAlpha=(byte)(255 -srcAlpha);byte invDstAlpha=(byte)(255 -dstAlpha);
            // Sc*Dc is the overlap, Sc*(1-Da) the source outside the destination, and Dc*(1-Sa)
            // the destination outside the source. Opaque red 100 over opaque 200 premultiplies to
            // 100 and 200 and gives (20000 + 0 + 0 + 255) >> 8 = 79, close to 100*200/255.
            dstRed=(byte) ((srcRedPre * dstRedPre + srcRedPre * (255 - dstAlpha) + dstRedPre * invSrcAlpha + 255)>>8);
            dstGreen=(byte) ((srcGreenPre * dstGreenPre + srcGreenPre * (255 - dstAlpha) + dstGreenPre * invSrcAlpha + 255)>>8);
            dstBlue=(byte) ((srcBluePre * dstBluePre + srcBluePre * (255 - dstAlpha) + dstBluePre * invSrcAlpha + 255)>>8);
            // Result alpha is Sa + Da - Sa*Da. For 128 over 128 that is 128 + 128 - 64 = 192. The
            // subtracted term never exceeds Da, so with srcAlpha at least 1 the result is at least
            // srcAlpha and the divisions below are defined.
            dstAlpha=(byte) (srcAlpha + dstAlpha - ((srcAlpha * dstAlpha + 255)>>8));
            // Converts back to straight colour by dividing by the new alpha with half-alpha
            // rounding. For example 96 at alpha 192 gives (24480 + 96) / 192 = 128. The Min clamp
            // catches quotients that rounding pushes past 255.
            dstRed = (byte)System.Math.Min(255, (dstRed * 255 + dstAlpha / 2) / dstAlpha);
            dstGreen = (byte)System.Math.Min(255, (dstGreen * 255 + dstAlpha / 2) / dstAlpha);
            dstBlue = (byte)System.Math.Min(255, (dstBlue * 255 + dstAlpha / 2) / dstAlpha);
            }
            else
            {
                // The result is the straight source colour at its masked alpha.
                dstRed=srcRed;
                dstGreen=srcGreen;
                dstBlue=srcBlue;
                dstAlpha=srcAlpha;
            }
            // The channels are written back as straight colour in both branches.
            nodeInitialized[nextData + index] = (dstAlpha<<24) + (dstRed<<16) + (dstGreen<<8) + dstBlue;
        }
	}
}}}
/// <summary>
/// Same multiply, but sessionLength is one packed ARGB colour applied to every pixel. containerSet
/// is the mask array and syncObjectSet its start offset.
/// </summary>
internal override void BatchBuildLine(int[] nodeInitialized, int nextData, int childId, int 
sessionLength, byte[] containerSet, int syncObjectSet)
{unchecked{byte dstAlpha, dstRed, dstGreen, dstBlue, dstRedPre, dstGreenPre, dstBluePre, srcAlpha, srcRed, srcGreen, srcBlue, srcRedPre, srcGreenPre, srcBluePre;
// The colour channels are unpacked once before the loop because no pixel changes them.
srcRed=(byte) ((sessionLength>>16) & 255);
	srcGreen=(byte) ((sessionLength>>8) & 255);
	srcBlue=(byte) (sessionLength & 255);
for(int index=0; index<childId; index++)
{if(containerSet[syncObjectSet + index]!=0)
{
	// Alpha is re-read on every pixel because the mask scaling overwrites srcAlpha, and the next
	// pixel needs the unscaled value.
	srcAlpha=(byte) ((sessionLength>>24) & 255);
       if(containerSet[syncObjectSet + index]<255)
            {srcAlpha=(byte) ((srcAlpha * containerSet[syncObjectSet + index] + 255)>>8);
            }
            
        if(srcAlpha!=0)
        {srcRedPre=(byte) ((srcRed * srcAlpha + 255)>>8);
            srcGreenPre=(byte) ((srcGreen * srcAlpha + 255)>>8);
            srcBluePre=(byte) ((srcBlue * srcAlpha + 255)>>8);
            dstAlpha=(byte) ((nodeInitialized[nextData + index]>>24) & 255);
            dstRed=(byte) ((nodeInitialized[nextData + index]>>16) & 255);
            dstGreen=(byte) ((nodeInitialized[nextData + index]>>8) & 255);
            dstBlue=(byte) (nodeInitialized[nextData + index] & 255);
            if(dstAlpha!=0)
            {dstRedPre=(byte) ((dstRed * dstAlpha + 255)>>8);
            dstGreenPre=(byte) ((dstGreen * dstAlpha + 255)>>8);
            dstBluePre=(byte) ((dstBlue * dstAlpha + 255)>>8);
            byte invSrcAlpha=(byte)(255 -srcAlpha);byte invDstAlpha=(byte)(255 -dstAlpha);
            dstRed=(byte) ((srcRedPre * dstRedPre + srcRedPre * (255 - dstAlpha) + dstRedPre * invSrcAlpha + 255)>>8);
            dstGreen=(byte) ((srcGreenPre * dstGreenPre + srcGreenPre * (255 - dstAlpha) + dstGreenPre * invSrcAlpha + 255)>>8);
            dstBlue=(byte) ((srcBluePre * dstBluePre + srcBluePre * (255 - dstAlpha) + dstBluePre * invSrcAlpha + 255)>>8);
            dstAlpha=(byte) (srcAlpha + dstAlpha - ((srcAlpha * dstAlpha + 255)>>8));
            dstRed = (byte)System.Math.Min(255, (dstRed * 255 + dstAlpha / 2) / dstAlpha);
            dstGreen = (byte)System.Math.Min(255, (dstGreen * 255 + dstAlpha / 2) / dstAlpha);
            dstBlue = (byte)System.Math.Min(255, (dstBlue * 255 + dstAlpha / 2) / dstAlpha);
            }
            else
            {
                dstRed=srcRed;
                dstGreen=srcGreen;
                dstBlue=srcBlue;
                dstAlpha=srcAlpha;
            }
            // The shifted bytes do not overlap, so the sum equals a bitwise OR. An alpha of 128 or
            // more sets the sign bit and makes the stored int negative.
            nodeInitialized[nextData + index] = (dstAlpha<<24) + (dstRed<<16) + (dstGreen<<8) + dstBlue;
        }
	}
}}}
/// <summary>
/// Four bytes per pixel in red, green, blue, alpha order for both source and destination, so those
/// offsets step by 4*index. The mask still steps one byte per pixel.
/// </summary>
internal override void BatchBuildLine(byte[] nodeInitialized, int nextData, int childId, byte[] 
sessionLength, int containerSet, byte[] syncObjectSet, int userDataHeader)
{unchecked{byte dstAlpha, dstRed, dstGreen, dstBlue, dstRedPre, dstGreenPre, dstBluePre, srcAlpha, srcRed, srcGreen, srcBlue, srcRedPre, srcGreenPre, srcBluePre;
for(int index=0; index<childId; index++)
{if(syncObjectSet[userDataHeader + index]!=0)
{srcRed=sessionLength[containerSet + 4 * index];
	srcGreen=sessionLength[containerSet + 4 * index + 1];
	srcBlue=sessionLength[containerSet + 4 * index +2];
	srcAlpha= sessionLength[containerSet + 4 * index + 3];
       if(syncObjectSet[userDataHeader + index]<255)
            {srcAlpha=(byte) ((srcAlpha * syncObjectSet[userDataHeader + index] + 255)>>8);
            }
            
        if(srcAlpha!=0)
        {srcRedPre=(byte) ((srcRed * srcAlpha + 255)>>8);
            srcGreenPre=(byte) ((srcGreen * srcAlpha + 255)>>8);
            srcBluePre=(byte) ((srcBlue * srcAlpha + 255)>>8);
            dstRed=nodeInitialized[nextData + 4 * index];
            dstGreen= nodeInitialized[nextData + 4 * index + 1];
            dstBlue= nodeInitialized[nextData + 4 * index + 2];
            dstAlpha= nodeInitialized[nextData + 4 * index + 3];
            if(dstAlpha!=0)
            {dstRedPre=(byte) ((dstRed * dstAlpha + 255)>>8);
            dstGreenPre=(byte) ((dstGreen * dstAlpha + 255)>>8);
            dstBluePre=(byte) ((dstBlue * dstAlpha + 255)>>8);
            byte invSrcAlpha=(byte)(255 -srcAlpha);byte invDstAlpha=(byte)(255 -dstAlpha);
            dstRed=(byte) ((srcRedPre * dstRedPre + srcRedPre * (255 - dstAlpha) + dstRedPre * invSrcAlpha + 255)>>8);
            dstGreen=(byte) ((srcGreenPre * dstGreenPre + srcGreenPre * (255 - dstAlpha) + dstGreenPre * invSrcAlpha + 255)>>8);
            dstBlue=(byte) ((srcBluePre * dstBluePre + srcBluePre * (255 - dstAlpha) + dstBluePre * invSrcAlpha + 255)>>8);
            dstAlpha=(byte) (srcAlpha + dstAlpha - ((srcAlpha * dstAlpha + 255)>>8));
            dstRed = (byte)System.Math.Min(255, (dstRed * 255 + dstAlpha / 2) / dstAlpha);
            dstGreen = (byte)System.Math.Min(255, (dstGreen * 255 + dstAlpha / 2) / dstAlpha);
            dstBlue = (byte)System.Math.Min(255, (dstBlue * 255 + dstAlpha / 2) / dstAlpha);
            }
            else
            {
                dstRed=srcRed;
                dstGreen=srcGreen;
                dstBlue=srcBlue;
                dstAlpha=srcAlpha;
            }
            // All four bytes are rewritten, holding straight colour and the combined alpha.
            nodeInitialized[nextData + 4 * index] = dstRed;
            nodeInitialized[nextData + 4 * index + 1] = dstGreen;
            nodeInitialized[nextData + 4 * index + 2] = dstBlue;
            nodeInitialized[nextData + 4 * index + 3] = dstAlpha;
        }
	}
}}}
/// <summary>
/// One packed ARGB colour in sessionLength blended into a four-byte RGBA destination. containerSet
/// and syncObjectSet are the mask array and its offset.
/// </summary>
internal override void BatchBuildLine(byte[] nodeInitialized, int nextData, int childId, int 
sessionLength, byte[] containerSet, int syncObjectSet)
{unchecked{byte dstAlpha, dstRed, dstGreen, dstBlue, dstRedPre, dstGreenPre, dstBluePre, srcAlpha, srcRed, srcGreen, srcBlue, srcRedPre, srcGreenPre, srcBluePre;
srcRed=(byte) ((sessionLength>>16) & 255);
	srcGreen=(byte) ((sessionLength>>8) & 255);
	srcBlue=(byte) (sessionLength & 255);
for(int index=0; index<childId; index++)
{if(containerSet[syncObjectSet + index]!=0)
{	srcAlpha=(byte) ((sessionLength>>24) & 255);
       if(containerSet[syncObjectSet + index]<255)
            {srcAlpha=(byte) ((srcAlpha * containerSet[syncObjectSet + index] + 255)>>8);
            }
            
        if(srcAlpha!=0)
        {srcRedPre=(byte) ((srcRed * srcAlpha + 255)>>8);
            srcGreenPre=(byte) ((srcGreen * srcAlpha + 255)>>8);
            srcBluePre=(byte) ((srcBlue * srcAlpha + 255)>>8);
            dstRed=nodeInitialized[nextData + 4 * index];
            dstGreen= nodeInitialized[nextData + 4 * index + 1];
            dstBlue= nodeInitialized[nextData + 4 * index + 2];
            dstAlpha= nodeInitialized[nextData + 4 * index + 3];
            if(dstAlpha!=0)
            {dstRedPre=(byte) ((dstRed * dstAlpha + 255)>>8);
            dstGreenPre=(byte) ((dstGreen * dstAlpha + 255)>>8);
            dstBluePre=(byte) ((dstBlue * dstAlpha + 255)>>8);
            byte invSrcAlpha=(byte)(255 -srcAlpha);byte invDstAlpha=(byte)(255 -dstAlpha);
            dstRed=(byte) ((srcRedPre * dstRedPre + srcRedPre * (255 - dstAlpha) + dstRedPre * invSrcAlpha + 255)>>8);
            dstGreen=(byte) ((srcGreenPre * dstGreenPre + srcGreenPre * (255 - dstAlpha) + dstGreenPre * invSrcAlpha + 255)>>8);
            dstBlue=(byte) ((srcBluePre * dstBluePre + srcBluePre * (255 - dstAlpha) + dstBluePre * invSrcAlpha + 255)>>8);
            dstAlpha=(byte) (srcAlpha + dstAlpha - ((srcAlpha * dstAlpha + 255)>>8));
            dstRed = (byte)System.Math.Min(255, (dstRed * 255 + dstAlpha / 2) / dstAlpha);
            dstGreen = (byte)System.Math.Min(255, (dstGreen * 255 + dstAlpha / 2) / dstAlpha);
            dstBlue = (byte)System.Math.Min(255, (dstBlue * 255 + dstAlpha / 2) / dstAlpha);
            }
            else
            {
                dstRed=srcRed;
                dstGreen=srcGreen;
                dstBlue=srcBlue;
                dstAlpha=srcAlpha;
            }
            nodeInitialized[nextData + 4 * index] = dstRed;
            nodeInitialized[nextData + 4 * index + 1] = dstGreen;
            nodeInitialized[nextData + 4 * index + 2] = dstBlue;
            nodeInitialized[nextData + 4 * index + 3] = dstAlpha;
        }
	}
}}}
/// <summary>
/// Three-byte RGB destination treated as opaque by fixing dstAlpha at 255. The Sc*(1-Da) term then
/// drops out, leaving Sc*Dc + Dc*(1-Sa), and the buffer gets no alpha byte written back.
/// </summary>
internal override void ResolveServer(byte[] nodeInitialized, int nextData, int childId, byte[] 
sessionLength, int containerSet, byte[] syncObjectSet, int userDataHeader)
{unchecked{byte dstAlpha=(byte) 255;
byte dstRed, dstGreen, dstBlue, dstRedPre, dstGreenPre, dstBluePre, srcAlpha, srcRed, srcGreen, srcBlue, srcRedPre, srcGreenPre, srcBluePre;
for(int index=0; index<childId; index++)
{if(syncObjectSet[userDataHeader + index]!=0)
{srcRed=sessionLength[containerSet + 4 * index];
	srcGreen=sessionLength[containerSet + 4 * index + 1];
	srcBlue=sessionLength[containerSet + 4 * index +2];
	srcAlpha= sessionLength[containerSet + 4 * index + 3];
       if(syncObjectSet[userDataHeader + index]<255)
            {srcAlpha=(byte) ((srcAlpha * syncObjectSet[userDataHeader + index] + 255)>>8);
            }
            
        if(srcAlpha!=0)
        {srcRedPre=(byte) ((srcRed * srcAlpha + 255)>>8);
            srcGreenPre=(byte) ((srcGreen * srcAlpha + 255)>>8);
            srcBluePre=(byte) ((srcBlue * srcAlpha + 255)>>8);
            // Three bytes per destination pixel in red, green, blue order, against four per source
            // pixel.
            dstRed=nodeInitialized[nextData + 3 * index];
            dstGreen= nodeInitialized[nextData + 3 * index +1];
            dstBlue= nodeInitialized[nextData + 3 * index + 2];
            // At alpha 255, premultiplying returns each channel unchanged, since (200*255 + 255)
            // >> 8 = 200, so a plain copy stands in for it.
            dstRedPre=dstRed;
            dstGreenPre=dstGreen;
            dstBluePre=dstBlue;
            byte invSrcAlpha=(byte)(255 -srcAlpha);byte invDstAlpha=(byte)(255 -dstAlpha);
            // Red 100 at alpha 128 over 200 premultiplies to 50 and gives (10000 + 0 + 200*127 +
            // 255) >> 8 = 139. That lies between the untouched 200 and the fully opaque result 79.
            dstRed=(byte) ((srcRedPre * dstRedPre + srcRedPre * (255 - dstAlpha) + dstRedPre * invSrcAlpha + 255)>>8);
            dstGreen=(byte) ((srcGreenPre * dstGreenPre + srcGreenPre * ( 255 - dstAlpha) + dstGreenPre * invSrcAlpha + 255)>>8);
            dstBlue=(byte) ((srcBluePre * dstBluePre + srcBluePre * (255 - dstAlpha) + dstBluePre * invSrcAlpha + 255)>>8);
            nodeInitialized[nextData + 3 * index] = dstRed;
            nodeInitialized[nextData + 3 * index + 1] = dstGreen;
            nodeInitialized[nextData + 3 * index + 2] = dstBlue;
        }
	}
}}}
/// <summary>
/// Opaque RGB destination with one packed ARGB colour in sessionLength for the whole run.
/// containerSet is the mask and syncObjectSet its offset.
/// </summary>
internal override void ResolveServer(byte[] nodeInitialized, int nextData, int childId, int 
sessionLength, byte[] containerSet, int syncObjectSet)
{unchecked{byte dstAlpha=(byte) 255;
byte dstRed, dstGreen, dstBlue, dstRedPre, dstGreenPre, dstBluePre, srcAlpha, srcRed, srcGreen, srcBlue, srcRedPre, srcGreenPre, srcBluePre;
srcRed=(byte) ((sessionLength>>16) & 255);
	srcGreen=(byte) ((sessionLength>>8) & 255);
	srcBlue=(byte) (sessionLength & 255);
for(int index=0; index<childId; index++)
{if(containerSet[syncObjectSet + index]!=0)
{	srcAlpha=(byte) ((sessionLength>>24) & 255);
       if(containerSet[syncObjectSet + index]<255)
            {srcAlpha=(byte) ((srcAlpha * containerSet[syncObjectSet + index] + 255)>>8);
            }
            
        if(srcAlpha!=0)
        {srcRedPre=(byte) ((srcRed * srcAlpha + 255)>>8);
            srcGreenPre=(byte) ((srcGreen * srcAlpha + 255)>>8);
            srcBluePre=(byte) ((srcBlue * srcAlpha + 255)>>8);
            dstRed=nodeInitialized[nextData + 3 * index];
            dstGreen= nodeInitialized[nextData + 3 * index +1];
            dstBlue= nodeInitialized[nextData + 3 * index + 2];
            dstRedPre=dstRed;
            dstGreenPre=dstGreen;
            dstBluePre=dstBlue;
            byte invSrcAlpha=(byte)(255 -srcAlpha);byte invDstAlpha=(byte)(255 -dstAlpha);
            dstRed=(byte) ((srcRedPre * dstRedPre + srcRedPre * (255 - dstAlpha) + dstRedPre * invSrcAlpha + 255)>>8);
            dstGreen=(byte) ((srcGreenPre * dstGreenPre + srcGreenPre * ( 255 - dstAlpha) + dstGreenPre * invSrcAlpha + 255)>>8);
            dstBlue=(byte) ((srcBluePre * dstBluePre + srcBluePre * (255 - dstAlpha) + dstBluePre * invSrcAlpha + 255)>>8);
            nodeInitialized[nextData + 3 * index] = dstRed;
            nodeInitialized[nextData + 3 * index + 1] = dstGreen;
            nodeInitialized[nextData + 3 * index + 2] = dstBlue;
        }
	}
}}}
/// <summary>
/// One gray byte per opaque destination pixel, blended from a two-byte source of gray then alpha.
/// This is the RGB opaque case reduced to a single channel.
/// </summary>
internal override void NavigateProcess(byte[] nodeInitialized, int nextData, int childId, byte[] 
sessionLength, int containerSet, byte[] syncObjectSet, int userDataHeader)
{unchecked{byte dstAlpha=(byte) 255;
byte dstGray, dstGrayPre, srcAlpha, srcGray, srcGrayPre;
for(int index=0; index<childId; index++)
{if(syncObjectSet[userDataHeader + index]!=0)
{srcGray = sessionLength[containerSet + 2 * index];
	srcAlpha= sessionLength[containerSet + 2 * index + 1];
       if(syncObjectSet[userDataHeader + index]<255)
            {srcAlpha=(byte) ((srcAlpha * syncObjectSet[userDataHeader + index] + 255)>>8);
            }
            
        if(srcAlpha!=0)
        {
	        srcGrayPre=(byte) ((srcGray * srcAlpha + 255)>>8);
            dstGray=nodeInitialized[nextData + index];
            dstGrayPre = dstGray;
            byte invSrcAlpha=(byte)(255 -srcAlpha);byte invDstAlpha=(byte)(255 -dstAlpha);
            // Same reduced multiply as the RGB form: source gray 100 at alpha 255 over 200 gives
            // (20000 + 255) >> 8 = 79.
            dstGray=(byte) ((srcGrayPre * dstGrayPre + srcGrayPre * (255 - dstAlpha) + dstGrayPre * invSrcAlpha + 255)>>8);
            nodeInitialized[nextData + index] = dstGray;
        }
	}
}}}
/// <summary>
/// sessionLength packs the solid source with gray in bits 0 to 7 and alpha in bits 8 to 15.
/// containerSet is the mask array and syncObjectSet its offset.
/// </summary>
internal override void NavigateProcess(byte[] nodeInitialized, int nextData, int childId, int 
sessionLength, byte[] containerSet, int syncObjectSet)
{unchecked{byte dstAlpha=(byte) 255;
byte dstGray, dstGrayPre, srcAlpha, srcGray, srcGrayPre;
srcGray=(byte) (sessionLength  & 255);
for(int index=0; index<childId; index++)
{if(containerSet[syncObjectSet + index]!=0)
{	srcAlpha=(byte) ((sessionLength>>8) & 255);
       if(containerSet[syncObjectSet + index]<255)
            {srcAlpha=(byte) ((srcAlpha * containerSet[syncObjectSet + index] + 255)>>8);
            }
            
        if(srcAlpha!=0)
        {
	        srcGrayPre=(byte) ((srcGray * srcAlpha + 255)>>8);
            dstGray=nodeInitialized[nextData + index];
            dstGrayPre = dstGray;
            byte invSrcAlpha=(byte)(255 -srcAlpha);byte invDstAlpha=(byte)(255 -dstAlpha);
            dstGray=(byte) ((srcGrayPre * dstGrayPre + srcGrayPre * (255 - dstAlpha) + dstGrayPre * invSrcAlpha + 255)>>8);
            nodeInitialized[nextData + index] = dstGray;
        }
	}
}}}
/// <summary>
/// Gray plus alpha destination, two bytes per pixel. Unlike the colour variants there is no
/// empty-destination branch, so the stored gray is premultiplied by its alpha before blending.
/// </summary>
internal override void DisconnectForm(byte[] nodeInitialized, int nextData, int childId, byte[] 
sessionLength, int containerSet, byte[] syncObjectSet, int userDataHeader)
{unchecked{byte dstAlpha, dstGray, dstGrayPre, srcAlpha, srcGray, srcGrayPre;
for(int index=0; index<childId; index++)
{if(syncObjectSet[userDataHeader + index]!=0)
{srcGray = sessionLength[containerSet + 2 * index];
	srcAlpha= sessionLength[containerSet + 2 * index + 1];
       if(syncObjectSet[userDataHeader + index]<255)
            {srcAlpha=(byte) ((srcAlpha * syncObjectSet[userDataHeader + index] + 255)>>8);
            }
            
        if(srcAlpha!=0)
        {
	        srcGrayPre=(byte) ((srcGray * srcAlpha + 255)>>8);
            // Two bytes per destination pixel, gray first and alpha second, matching the source
            // layout.
            dstGray=nodeInitialized[nextData + 2 * index];
            dstAlpha=nodeInitialized[nextData + 2 * index + 1];
            // At dstAlpha 0 this premultiplied gray is 0, so only the source term survives the mix
            // below.
            dstGrayPre=(byte) ((dstGray * dstAlpha + 255)>>8);
            byte invSrcAlpha=(byte)(255 -srcAlpha);byte invDstAlpha=(byte)(255 -dstAlpha);
            dstGray=(byte) ((srcGrayPre * dstGrayPre + srcGrayPre * (255 - dstAlpha) + dstGrayPre * invSrcAlpha + 255)>>8);
            // Combines the alphas as Sa + Da - Sa*Da. The result is never below srcAlpha, which is
            // at least 1 here, so the next division cannot hit zero.
            dstAlpha=(byte) (srcAlpha + dstAlpha - ((srcAlpha*dstAlpha + 255)>>8));
            // Returns to straight gray with half-alpha rounding. Over a transparent destination,
            // gray 100 at alpha 255 comes back as (100*255 + 127) / 255 = 100.
            dstGray = (byte)System.Math.Min(255, (dstGray * 255 + dstAlpha / 2) / dstAlpha);
            nodeInitialized[nextData + 2 * index] = dstGray;
nodeInitialized[nextData + 2 * index + 1]= dstAlpha;
        }
	}
}}}
/// <summary>
/// Gray-alpha destination with one solid source packed as gray in bits 0 to 7 and alpha in bits 8
/// to 15 of sessionLength. containerSet is the mask and syncObjectSet its offset.
/// </summary>
internal override void DisconnectForm(byte[] nodeInitialized, int nextData, int childId, int 
sessionLength, byte[] containerSet, int syncObjectSet)
{unchecked{byte dstAlpha, dstGray, dstGrayPre, srcAlpha, srcGray, srcGrayPre;
// Gray never changes across the run, so it is unpacked once. Alpha is taken inside the loop.
srcGray=(byte) (sessionLength  & 255);
for(int index=0; index<childId; index++)
{if(containerSet[syncObjectSet + index]!=0)
{	srcAlpha=(byte) ((sessionLength>>8) & 255);
       if(containerSet[syncObjectSet + index]<255)
            {srcAlpha=(byte) ((srcAlpha * containerSet[syncObjectSet + index] + 255)>>8);
            }
            
        if(srcAlpha!=0)
        {
	        srcGrayPre=(byte) ((srcGray * srcAlpha + 255)>>8);
            dstGray=nodeInitialized[nextData + 2 * index];
            dstAlpha=nodeInitialized[nextData + 2 * index + 1];
            dstGrayPre=(byte) ((dstGray * dstAlpha + 255)>>8);
            byte invSrcAlpha=(byte)(255 -srcAlpha);byte invDstAlpha=(byte)(255 -dstAlpha);
            dstGray=(byte) ((srcGrayPre * dstGrayPre + srcGrayPre * (255 - dstAlpha) + dstGrayPre * invSrcAlpha + 255)>>8);
            dstAlpha=(byte) (srcAlpha + dstAlpha - ((srcAlpha*dstAlpha + 255)>>8));
            dstGray = (byte)System.Math.Min(255, (dstGray * 255 + dstAlpha / 2) / dstAlpha);
            nodeInitialized[nextData + 2 * index] = dstGray;
nodeInitialized[nextData + 2 * index + 1]= dstAlpha;
        }
	}
}}}
	}
}
