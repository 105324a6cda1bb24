/*
 * Composites source pixels onto a destination buffer with the overlay blend. Per channel it
 * multiplies where the destination is dark (2*Dc < Da) and screens otherwise. Each method walks
 * childId pixels, skips any whose mask byte or masked source alpha is zero, blends premultiplied
 * values in 0 to 255 fixed point, and writes the result back in place. Packed ARGB and four-byte
 * RGBA destinations are unpremultiplied before storing. Opaque three-byte RGB and one-byte gray
 * destinations hold dstAlpha at 255, and only colour is written to them. Each layout takes either
 * a per-pixel source array or one packed colour.
 */
using MivaFen;
using MivaFen.Advanced;
using MivaFen.Graphics;
using MivaFen.Functions;
    

namespace MivaFen.Render.Xamarin.iOS
{
	/// <summary>
	/// Declares no fields. Every override uses only its arguments, so two calls with the same
	/// buffers and offsets behave alike.
	/// </summary>
	internal class TreeNode : FileScope
    {
        public TreeNode()
		{
		}

/// <summary>
/// Per-pixel ARGB int source onto an ARGB int destination, alpha in bits 24 to 31 down to blue in
/// bits 0 to 7. syncObjectSet from userDataHeader supplies one mask byte per pixel, and childId is
/// the pixel count all three ranges must cover.
/// </summary>
internal override void BatchBuildLine(int[] nodeInitialized, int nextData, int childId, int[] 
sessionLength, int containerSet, byte[] syncObjectSet, int userDataHeader)
{unchecked{byte dstAlpha, dstRed, dstGreen, dstBlue, dstRedPre, dstGreenPre, dstBluePre, srcAlpha, srcRed, srcGreen, srcBlue, srcRedPre, srcGreenPre, srcBluePre;
for(int index=0; index<childId; index++)
{if(syncObjectSet[userDataHeader + index]!=0)
{srcAlpha=(byte) ((sessionLength[containerSet + index]>>24) & 255);
	srcRed=(byte) ((sessionLength[containerSet + index]>>16) & 255);
	srcGreen=(byte) ((sessionLength[containerSet + index]>>8) & 255);
	srcBlue=(byte) (sessionLength[containerSet + index] & 255);
       if(syncObjectSet[userDataHeader + index]<255)
            {srcAlpha=(byte) ((srcAlpha * syncObjectSet[userDataHeader + index] + 255)>>8);
            }
            
        // Nonzero alpha times nonzero mask stays at least 1 after the +255 rounding. Only a source
        // alpha that was already 0 is skipped.
        if(srcAlpha!=0)
        {srcRedPre=(byte) ((srcRed * srcAlpha + 255)>>8);
            srcGreenPre=(byte) ((srcGreen * srcAlpha + 255)>>8);
            srcBluePre=(byte) ((srcBlue * srcAlpha + 255)>>8);
            dstAlpha=(byte) ((nodeInitialized[nextData + index]>>24) & 255);
            dstRed=(byte) ((nodeInitialized[nextData + index]>>16) & 255);
            dstGreen=(byte) ((nodeInitialized[nextData + index]>>8) & 255);
            dstBlue=(byte) (nodeInitialized[nextData + index] & 255);
           
            // There is no separate branch for a transparent destination. At dstAlpha 0 every
            // premultiplied channel becomes 0, 2*0 < 0 fails, and the screen form reduces to
            // (Sc*255 + 255) >> 8 = Sc, so the source shows through.
            dstRedPre=(byte) ((dstRed * dstAlpha + 255)>>8);
            dstGreenPre=(byte) ((dstGreen * dstAlpha + 255)>>8);
            dstBluePre=(byte) ((dstBlue * dstAlpha + 255)>>8);
            byte invDstAlpha=(byte)(255 -dstAlpha);byte invSrcAlpha=(byte)(255 -srcAlpha);
            // Overlay picks its branch per channel. When 2*Dc < Da it multiplies: 2*Sc*Dc +
            // Sc*(1-Da) + Dc*(1-Sa). Otherwise it screens: Sc*(1+Da) + Dc*(1+Sa) - 2*Sc*Dc -
            // Da*Sa. The test uses the premultiplied destination channel against its alpha.
            dstRed=(byte) ((2 * dstRedPre < (dstAlpha) ? (2 * srcRedPre * dstRedPre + srcRedPre * (255 - dstAlpha) + dstRedPre * (invSrcAlpha)) : (srcRedPre * (255 + dstAlpha) + dstRedPre * (255 + srcAlpha) - 2 * dstRedPre * srcRedPre - dstAlpha * srcAlpha + 255))>>8);
            // Green follows the same test. Opaque destination green 200 under opaque source 100
            // fails 400 < 255, so the screen form gives (51000 + 102000 - 40000 - 65025 + 255) >>
            // 8 = 188.
            dstGreen=(byte) ((2 * dstGreenPre < (dstAlpha) ? (2 * srcGreenPre * dstGreenPre + srcGreenPre * (255 - dstAlpha) + dstGreenPre * (invSrcAlpha)) : (srcGreenPre * (255 + dstAlpha) + dstGreenPre * (255 + srcAlpha) - 2 * dstGreenPre * srcGreenPre - dstAlpha * srcAlpha + 255))>>8);
            dstBlue=(byte) ((2 * dstBluePre < (dstAlpha) ? (2 * srcBluePre * dstBluePre + srcBluePre * (255 - dstAlpha) + dstBluePre * (invSrcAlpha)) : (srcBluePre * (255 + dstAlpha) + dstBluePre * (255 + srcAlpha) - 2 * dstBluePre * srcBluePre - dstAlpha * srcAlpha + 255))>>8);
            // Result alpha is Sa + Da - Sa*Da. It is never below srcAlpha, which is at least 1
            // here, so the divisions that follow are defined.
            dstAlpha=(byte) (srcAlpha + dstAlpha - ((srcAlpha * dstAlpha + 255)>>8));
            // Turns the premultiplied result back into straight colour with half-alpha rounding,
            // clamped at 255. For example red 100 over red 200 at alpha 128 premultiplies to 144,
            // and at the new alpha 255 this gives (36720 + 127) / 255 = 144.
            dstRed=(byte) System.Math.Min(255, (dstRed * 255 + dstAlpha / 2) / dstAlpha);
            dstGreen=(byte) System.Math.Min(255, (dstGreen * 255 + dstAlpha / 2) / dstAlpha);
            dstBlue=(byte) System.Math.Min(255, (dstBlue * 255 + dstAlpha / 2) / dstAlpha);
            // Repacks the bytes into one int. An alpha of 128 or more sets the sign bit.
            nodeInitialized[nextData + index] = (dstAlpha<<24) + (dstRed<<16) + (dstGreen<<8) + dstBlue;
        }
	}
}}}
/// <summary>
/// One packed ARGB colour in sessionLength for the whole run. containerSet is the mask array and
/// syncObjectSet its start.
/// </summary>
internal override void BatchBuildLine(int[] nodeInitialized, int nextData, int childId, int 
sessionLength, byte[] containerSet, int syncObjectSet)
{unchecked{byte dstAlpha, dstRed, dstGreen, dstBlue, dstRedPre, dstGreenPre, dstBluePre, srcAlpha, srcRed, srcGreen, srcBlue, srcRedPre, srcGreenPre, srcBluePre;
for(int index=0; index<childId; index++)
{if(containerSet[syncObjectSet + index]!=0)
{srcAlpha=(byte) ((sessionLength>>24) & 255);
	srcRed=(byte) ((sessionLength>>16) & 255);
	srcGreen=(byte) ((sessionLength>>8) & 255);
	srcBlue=(byte) (sessionLength & 255);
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
           
            dstRedPre=(byte) ((dstRed * dstAlpha + 255)>>8);
            dstGreenPre=(byte) ((dstGreen * dstAlpha + 255)>>8);
            dstBluePre=(byte) ((dstBlue * dstAlpha + 255)>>8);
            byte invDstAlpha=(byte)(255 -dstAlpha);byte invSrcAlpha=(byte)(255 -srcAlpha);
            dstRed=(byte) ((2 * dstRedPre < (dstAlpha) ? (2 * srcRedPre * dstRedPre + srcRedPre * (255 - dstAlpha) + dstRedPre * (invSrcAlpha)) : (srcRedPre * (255 + dstAlpha) + dstRedPre * (255 + srcAlpha) - 2 * dstRedPre * srcRedPre - dstAlpha * srcAlpha + 255))>>8);
            dstGreen=(byte) ((2 * dstGreenPre < (dstAlpha) ? (2 * srcGreenPre * dstGreenPre + srcGreenPre * (255 - dstAlpha) + dstGreenPre * (invSrcAlpha)) : (srcGreenPre * (255 + dstAlpha) + dstGreenPre * (255 + srcAlpha) - 2 * dstGreenPre * srcGreenPre - dstAlpha * srcAlpha + 255))>>8);
            dstBlue=(byte) ((2 * dstBluePre < (dstAlpha) ? (2 * srcBluePre * dstBluePre + srcBluePre * (255 - dstAlpha) + dstBluePre * (invSrcAlpha)) : (srcBluePre * (255 + dstAlpha) + dstBluePre * (255 + srcAlpha) - 2 * dstBluePre * srcBluePre - dstAlpha * srcAlpha + 255))>>8);
           
            dstAlpha=(byte) (srcAlpha + dstAlpha - ((srcAlpha * dstAlpha + 255)>>8));
            dstRed=(byte) System.Math.Min(255, (dstRed * 255 + dstAlpha / 2) / dstAlpha);
            dstGreen=(byte) System.Math.Min(255, (dstGreen * 255 + dstAlpha / 2) / dstAlpha);
            dstBlue=(byte) System.Math.Min(255, (dstBlue * 255 + dstAlpha / 2) / dstAlpha);
            nodeInitialized[nextData + index] = (dstAlpha<<24) + (dstRed<<16) + (dstGreen<<8) + dstBlue;
        }
	}
}}}
/// <summary>
/// Four-byte RGBA source and destination in red, green, blue, alpha order, offsets stepping by
/// 4*index. The mask steps one byte per pixel.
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
            // Premultiplied even at dstAlpha 0, giving zeros that make the screen form return the
            // source channel.
            dstRedPre=(byte) ((dstRed * dstAlpha + 255)>>8);
            dstGreenPre=(byte) ((dstGreen * dstAlpha + 255)>>8);
            dstBluePre=(byte) ((dstBlue * dstAlpha + 255)>>8);
            byte invDstAlpha=(byte)(255 -dstAlpha);byte invSrcAlpha=(byte)(255 -srcAlpha);
            // Dark destinations take the multiply form. Opaque red 100 under opaque source 100
            // passes 200 < 255 and gives 2*100*100 >> 8 = 78, darker than either input.
            dstRed=(byte) ((2 * dstRedPre < (dstAlpha) ? (2 * srcRedPre * dstRedPre + srcRedPre * (255 - dstAlpha) + dstRedPre * (invSrcAlpha)) : (srcRedPre * (255 + dstAlpha) + dstRedPre * (255 + srcAlpha) - 2 * dstRedPre * srcRedPre - dstAlpha * srcAlpha + 255))>>8);
            dstGreen=(byte) ((2 * dstGreenPre < (dstAlpha) ? (2 * srcGreenPre * dstGreenPre + srcGreenPre * (255 - dstAlpha) + dstGreenPre * (invSrcAlpha)) : (srcGreenPre * (255 + dstAlpha) + dstGreenPre * (255 + srcAlpha) - 2 * dstGreenPre * srcGreenPre - dstAlpha * srcAlpha + 255))>>8);
            dstBlue=(byte) ((2 * dstBluePre < (dstAlpha) ? (2 * srcBluePre * dstBluePre + srcBluePre * (255 - dstAlpha) + dstBluePre * (invSrcAlpha)) : (srcBluePre * (255 + dstAlpha) + dstBluePre * (255 + srcAlpha) - 2 * dstBluePre * srcBluePre - dstAlpha * srcAlpha + 255))>>8);
            // Combined alpha is at least srcAlpha, so the straight-colour division below never
            // divides by zero.
            dstAlpha=(byte) (srcAlpha + dstAlpha - ((srcAlpha * dstAlpha + 255)>>8));
            dstRed=(byte) System.Math.Min(255, (dstRed * 255 + dstAlpha / 2) / dstAlpha);
            dstGreen=(byte) System.Math.Min(255, (dstGreen * 255 + dstAlpha / 2) / dstAlpha);
            dstBlue=(byte) System.Math.Min(255, (dstBlue * 255 + dstAlpha / 2) / dstAlpha);
            // All four bytes are rewritten in straight form with the combined alpha.
            nodeInitialized[nextData + 4 * index] = dstRed;
            nodeInitialized[nextData + 4 * index + 1] = dstGreen;
            nodeInitialized[nextData + 4 * index + 2] = dstBlue;
            nodeInitialized[nextData + 4 * index + 3] = dstAlpha;
        }
	}
}}}
/// <summary>
/// Solid packed ARGB colour from sessionLength blended into a four-byte RGBA destination, with
/// containerSet as the mask and syncObjectSet as its offset.
/// </summary>
internal override void BatchBuildLine(byte[] nodeInitialized, int nextData, int childId, int 
sessionLength, byte[] containerSet, int syncObjectSet)
{unchecked{byte dstAlpha, dstRed, dstGreen, dstBlue, dstRedPre, dstGreenPre, dstBluePre, srcAlpha, srcRed, srcGreen, srcBlue, srcRedPre, srcGreenPre, srcBluePre;
for(int index=0; index<childId; index++)
{if(containerSet[syncObjectSet + index]!=0)
{srcAlpha=(byte) ((sessionLength>>24) & 255);
	srcRed=(byte) ((sessionLength>>16) & 255);
	srcGreen=(byte) ((sessionLength>>8) & 255);
	srcBlue=(byte) (sessionLength & 255);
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
            dstRedPre=(byte) ((dstRed * dstAlpha + 255)>>8);
            dstGreenPre=(byte) ((dstGreen * dstAlpha + 255)>>8);
            dstBluePre=(byte) ((dstBlue * dstAlpha + 255)>>8);
            byte invDstAlpha=(byte)(255 -dstAlpha);byte invSrcAlpha=(byte)(255 -srcAlpha);
            dstRed=(byte) ((2 * dstRedPre < (dstAlpha) ? (2 * srcRedPre * dstRedPre + srcRedPre * (255 - dstAlpha) + dstRedPre * (invSrcAlpha)) : (srcRedPre * (255 + dstAlpha) + dstRedPre * (255 + srcAlpha) - 2 * dstRedPre * srcRedPre - dstAlpha * srcAlpha + 255))>>8);
            dstGreen=(byte) ((2 * dstGreenPre < (dstAlpha) ? (2 * srcGreenPre * dstGreenPre + srcGreenPre * (255 - dstAlpha) + dstGreenPre * (invSrcAlpha)) : (srcGreenPre * (255 + dstAlpha) + dstGreenPre * (255 + srcAlpha) - 2 * dstGreenPre * srcGreenPre - dstAlpha * srcAlpha + 255))>>8);
            dstBlue=(byte) ((2 * dstBluePre < (dstAlpha) ? (2 * srcBluePre * dstBluePre + srcBluePre * (255 - dstAlpha) + dstBluePre * (invSrcAlpha)) : (srcBluePre * (255 + dstAlpha) + dstBluePre * (255 + srcAlpha) - 2 * dstBluePre * srcBluePre - dstAlpha * srcAlpha + 255))>>8);
            dstAlpha=(byte) (srcAlpha + dstAlpha - ((srcAlpha * dstAlpha + 255)>>8));
            dstRed=(byte) System.Math.Min(255, (dstRed * 255 + dstAlpha / 2) / dstAlpha);
            dstGreen=(byte) System.Math.Min(255, (dstGreen * 255 + dstAlpha / 2) / dstAlpha);
            dstBlue=(byte) System.Math.Min(255, (dstBlue * 255 + dstAlpha / 2) / dstAlpha);
            nodeInitialized[nextData + 4 * index] = dstRed;
            nodeInitialized[nextData + 4 * index + 1] = dstGreen;
            nodeInitialized[nextData + 4 * index + 2] = dstBlue;
            nodeInitialized[nextData + 4 * index + 3] = dstAlpha;
        }
	}
}}}
/// <summary>
/// Opaque three-byte RGB destination, so dstAlpha is fixed at 255. The source channels are
/// premultiplied by their own alpha before the mask is applied.
/// </summary>
internal override void ResolveServer(byte[] nodeInitialized, int nextData, int childId, byte[] 
sessionLength, int containerSet, byte[] syncObjectSet, int userDataHeader)
{unchecked{byte dstAlpha=(byte) 255;
// No separate premultiplied variables are needed. The source channels are overwritten with
// premultiplied values, and the destination at alpha 255 is already premultiplied.
byte dstRed, dstGreen, dstBlue, srcAlpha, srcRed, srcGreen, srcBlue;
for(int index=0; index<childId; index++)
{if(syncObjectSet[userDataHeader + index]!=0)
{srcRed=sessionLength[containerSet + 4 * index];
	srcGreen=sessionLength[containerSet + 4 * index + 1];
	srcBlue=sessionLength[containerSet + 4 * index +2];
	srcAlpha= sessionLength[containerSet + 4 * index + 3];
       srcRed=(byte) ((srcRed * srcAlpha + 255)>>8);
       srcGreen=(byte) ((srcGreen * srcAlpha + 255)>>8);
       srcBlue=(byte) ((srcBlue * srcAlpha + 255)>>8);
       // Scaling channels and alpha by the same mask keeps them in proportion. Premultiplied red
       // 100 at alpha 255 with mask 128 becomes (12800 + 255) >> 8 = 50 at alpha 128.
       if(syncObjectSet[userDataHeader + index]<255)
            {srcRed=(byte)((srcRed * syncObjectSet[userDataHeader + index] + 255)>>8);
            srcGreen=(byte)((srcGreen * syncObjectSet[userDataHeader + index] + 255)>>8);
            srcBlue= (byte)((srcBlue * syncObjectSet[userDataHeader + index] + 255)>>8);
            srcAlpha=(byte) ((srcAlpha * syncObjectSet[userDataHeader + index] + 255)>>8);
            }
            
        // After this test the blend only needs destination colour, read three bytes per pixel.
        if(srcAlpha!=0)
        {
            dstRed=nodeInitialized[nextData + 3 * index];
            dstGreen= nodeInitialized[nextData + 3 * index +1];
            dstBlue= nodeInitialized[nextData + 3 * index + 2];
           
           byte invDstAlpha=(byte)(255 -dstAlpha);byte invSrcAlpha=(byte)(255 -srcAlpha);
            // With dstAlpha fixed at 255, alphaProduct is srcAlpha*255, and the Sc*(255 -
            // dstAlpha) terms are zero.
            int alphaProduct=srcAlpha * dstAlpha;
            // The upper branch is the screen form rewritten as Sa*Da - 2*(Da-Dc)*(Sa-Sc) plus the
            // two uncovered terms. The source is premultiplied, so Sc never exceeds Sa.
            dstRed=(byte) ((2 * dstRed < (dstAlpha) ? (2 * srcRed * dstRed + srcRed * (255 - dstAlpha) + dstRed * (invSrcAlpha)) : (alphaProduct - 2 * (dstAlpha - dstRed) * (srcAlpha - srcRed) + srcRed * (255 - dstAlpha) + dstRed * (invSrcAlpha) + 255))>>8);
            // Opaque green 200 under opaque 100 takes the upper branch: 65025 - 2*55*155 + 0 + 0 +
            // 255 = 48230, and >> 8 gives 188, the same value as the general screen form.
            dstGreen=(byte) ((2 * dstGreen < (dstAlpha) ? (2 * srcGreen * dstGreen + srcGreen * (255 - dstAlpha) + dstGreen * (invSrcAlpha)) : (alphaProduct - 2 * (dstAlpha - dstGreen) * (srcAlpha - srcGreen) + srcGreen * (255 - dstAlpha) + dstGreen * (invSrcAlpha) + 255))>>8);
            dstBlue=(byte) ((2 * dstBlue < (dstAlpha) ? (2 * srcBlue * dstBlue + srcBlue * (255 - dstAlpha) + dstBlue * (invSrcAlpha)) : (alphaProduct - 2 * (dstAlpha - dstBlue) * (srcAlpha - srcBlue) + srcBlue * (255 - dstAlpha) + dstBlue * (invSrcAlpha) + 255))>>8);
            // Only colour is stored. The destination carries no alpha to update.
            nodeInitialized[nextData + 3 * index] = dstRed;
            nodeInitialized[nextData + 3 * index + 1] = dstGreen;
            nodeInitialized[nextData + 3 * index + 2] = dstBlue;
        }
	}
}}}
/// <summary>
/// Opaque RGB destination with one packed ARGB colour in sessionLength, and containerSet as the
/// mask with syncObjectSet as its offset.
/// </summary>
internal override void ResolveServer(byte[] nodeInitialized, int nextData, int childId, int 
sessionLength, byte[] containerSet, int syncObjectSet)
{unchecked{byte dstAlpha=(byte) 255;
byte dstRed, dstGreen, dstBlue, srcAlpha, srcRed, srcGreen, srcBlue;
for(int index=0; index<childId; index++)
{if(containerSet[syncObjectSet + index]!=0)
{srcAlpha=(byte) ((sessionLength>>24) & 255);
	srcRed=(byte) ((sessionLength>>16) & 255);
	srcGreen=(byte) ((sessionLength>>8) & 255);
	srcBlue=(byte) (sessionLength & 255);
       // Premultiplied before masking, so the mask then scales colour and alpha together.
       srcRed=(byte) ((srcRed * srcAlpha + 255)>>8);
       srcGreen=(byte) ((srcGreen * srcAlpha + 255)>>8);
       srcBlue=(byte) ((srcBlue * srcAlpha + 255)>>8);
       if(containerSet[syncObjectSet + index]<255)
            {srcRed=(byte)((srcRed * containerSet[syncObjectSet + index] + 255)>>8);
            srcGreen=(byte)((srcGreen * containerSet[syncObjectSet + index] + 255)>>8);
            srcBlue= (byte)((srcBlue * containerSet[syncObjectSet + index] + 255)>>8);
            srcAlpha=(byte) ((srcAlpha * containerSet[syncObjectSet + index] + 255)>>8);
            }
            
        if(srcAlpha!=0)
        {
            dstRed=nodeInitialized[nextData + 3 * index];
            dstGreen= nodeInitialized[nextData + 3 * index +1];
            dstBlue= nodeInitialized[nextData + 3 * index + 2];
           
            byte invDstAlpha=(byte)(255 -dstAlpha);byte invSrcAlpha=(byte)(255 -srcAlpha);
            // With dstAlpha at 255 this equals srcAlpha*255, the full-coverage term of the screen
            // form.
            int alphaProduct=srcAlpha * dstAlpha;
            dstRed=(byte) ((2 * dstRed < (dstAlpha) ? (2 * srcRed * dstRed + srcRed * (255 - dstAlpha) + dstRed * (invSrcAlpha)) : (alphaProduct - 2 * (dstAlpha - dstRed) * (srcAlpha - srcRed) + srcRed * (255 - dstAlpha) + dstRed * (invSrcAlpha) + 255))>>8);
            dstGreen=(byte) ((2 * dstGreen < (dstAlpha) ? (2 * srcGreen * dstGreen + srcGreen * (255 - dstAlpha) + dstGreen * (invSrcAlpha)) : (alphaProduct - 2 * (dstAlpha - dstGreen) * (srcAlpha - srcGreen) + srcGreen * (255 - dstAlpha) + dstGreen * (invSrcAlpha) + 255))>>8);
            dstBlue=(byte) ((2 * dstBlue < (dstAlpha) ? (2 * srcBlue * dstBlue + srcBlue * (255 - dstAlpha) + dstBlue * (invSrcAlpha)) : (alphaProduct - 2 * (dstAlpha - dstBlue) * (srcAlpha - srcBlue) + srcBlue * (255 - dstAlpha) + dstBlue * (invSrcAlpha) + 255))>>8);
            nodeInitialized[nextData + 3 * index] = dstRed;
            nodeInitialized[nextData + 3 * index + 1] = dstGreen;
            nodeInitialized[nextData + 3 * index + 2] = dstBlue;
        }
	}
}}}
/// <summary>
/// Opaque one-byte gray destination against a two-byte source of gray then alpha. This is the RGB
/// overlay reduced to one channel.
/// </summary>
internal override void NavigateProcess(byte[] nodeInitialized, int nextData, int childId, byte[] 
sessionLength, int containerSet, byte[] syncObjectSet, int userDataHeader)
{unchecked{byte dstAlpha=(byte) 255;
byte dstGray, srcAlpha, srcGray;
for(int index=0; index<childId; index++)
{if(syncObjectSet[userDataHeader + index]!=0)
{srcGray = sessionLength[containerSet + 2 * index];
	srcAlpha= sessionLength[containerSet + 2 * index + 1];
	// The source gray is premultiplied first, so the mask below scales gray and alpha together.
	srcGray=(byte) ((srcGray * srcAlpha + 255)>>8);
       if(syncObjectSet[userDataHeader + index]<255)
            {srcGray = (byte) ((srcGray * syncObjectSet[userDataHeader + index] + 255)>>8);
                srcAlpha=(byte)((srcAlpha * syncObjectSet[userDataHeader + index] + 255)>>8);}
            
        if(srcAlpha!=0)
        {
            dstGray=nodeInitialized[nextData + index];
           byte invDstAlpha=(byte)(255 -dstAlpha);byte invSrcAlpha=(byte)(255 -srcAlpha);
            int alphaProduct=srcAlpha * dstAlpha;
            // Gray 200 at alpha 128 premultiplies to 100. Over gray 200 it takes the screen
            // branch: 32640 - 3080 + 0 + 25400 + 255 = 55215, giving 215.
            dstGray=(byte) ((2 * dstGray < (dstAlpha) ? (2 * srcGray * dstGray + srcGray * (255 - dstAlpha) + dstGray * (invSrcAlpha)) : ( alphaProduct - 2 * (dstAlpha - dstGray) * (srcAlpha - srcGray) + srcGray * (255 - dstAlpha) + dstGray * (invSrcAlpha) + 255))>>8);
            nodeInitialized[nextData + index] = dstGray;
        }
	}
}}}
/// <summary>
/// sessionLength packs the solid source with gray in bits 0 to 7 and alpha in bits 8 to 15.
/// containerSet is the mask and syncObjectSet its offset.
/// </summary>
internal override void NavigateProcess(byte[] nodeInitialized, int nextData, int childId, int 
sessionLength, byte[] containerSet, int syncObjectSet)
{unchecked{byte dstAlpha=(byte) 255;
byte dstGray, srcAlpha, srcGray;
for(int index=0; index<childId; index++)
{if(containerSet[syncObjectSet + index]!=0)
{srcAlpha=(byte) ((sessionLength>>8) & 255);
	srcGray=(byte) (sessionLength & 255);
	srcGray=(byte) ((srcGray * srcAlpha + 255)>>8);
       if(containerSet[syncObjectSet + index]<255)
            {srcGray = (byte) ((srcGray * containerSet[syncObjectSet + index] + 255)>>8);
                srcAlpha=(byte)((srcAlpha * containerSet[syncObjectSet + index] + 255)>>8);}
            
        if(srcAlpha!=0)
        {
            dstGray=nodeInitialized[nextData + index];
           byte invDstAlpha=(byte)(255 -dstAlpha);byte invSrcAlpha=(byte)(255 -srcAlpha);
            int alphaProduct=srcAlpha * dstAlpha;
            // Opaque gray 200 over dark gray 60 passes 120 < 255 and multiplies: (2*200*60) >> 8 =
            // 93.
            dstGray=(byte) ((2 * dstGray < (dstAlpha) ? (2 * srcGray * dstGray + srcGray * (255 - dstAlpha) + dstGray * (invSrcAlpha)) : ( alphaProduct - 2 * (dstAlpha - dstGray) * (srcAlpha - srcGray) + srcGray * (255 - dstAlpha) + dstGray * (invSrcAlpha) + 255))>>8);
            nodeInitialized[nextData + index] = dstGray;
        }
	}
}}}
	}
}
