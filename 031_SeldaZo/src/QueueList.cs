/*
 * Blends a run of source pixels into a destination buffer, one pixel per loop step, and gates and
 * weights each step by a byte coverage array. Each method comes in two shapes: one reads a source
 * array at an offset, the other applies one packed value to the whole run. Colour-like channels
 * follow max(S*Da, D*Sa) + S*(255-Da) + D*(255-Sa), as in a lighten blend. Where the destination
 * keeps alpha, it becomes Sa + Da - Sa*Da. The destination formats are 32-bit ARGB ints, 4-byte
 * RGBA, opaque 3-byte RGB, one-byte masks, or value-plus-alpha byte pairs.
 */
using System;
using System.Linq;

namespace SeldaZo
{
	internal class QueueList : DriveEditor
	{
		public QueueList() { }

        /// <summary>
        /// Arguments are the destination ints and start, the pixel count, the source ints and
        /// start, and the coverage bytes and start. Pixel i uses index start + i in each array, so
        /// every range must hold addressList entries.
        /// </summary>
        internal override void CleanGroup(int[] cancelList, int wrapperID, int addressList, int[] activeLog, int firstFont, byte[] lastLock, int syncObjectEnabled)
        {
			byte cancelList_b, cancelList_g, cancelList_r, cancelList_a;
			byte MaxImageR, MaxImageG, MaxImageB, alpha, color_r, color_g, color_b;
			for (int i=0; i<addressList; i++)
			{
				// Zero coverage leaves the destination pixel untouched.
				if (lastLock[syncObjectEnabled+i]!=0)
				{
					alpha = (byte)((activeLog[firstFont+i]>>24) & 0xff);
					color_r = (byte)((activeLog[firstFont+i]>>16) & 0xff);
					color_g = (byte)((activeLog[firstFont+i]>>8) & 0xff);
					color_b = (byte)((activeLog[firstFont+i]) & 0xff);

					if (lastLock[syncObjectEnabled+i]<255)
					{
						// (c*a + 255) >> 8 approximates c*a/255. Coverage 128 on alpha 255 gives
						// (32640 + 255) >> 8 = 128, and 255 on 255 stays 255, so full coverage
						// needs no multiply and the branch skips it.
						alpha = (byte)((lastLock[syncObjectEnabled+i]*alpha+0xff)>>8);
					}

					// A pixel whose scaled alpha is zero is skipped, so a transparent source never
					// alters the destination.
					if (alpha!=0)
					{
						//premul color
						MaxImageR = (byte)(color_r * alpha + 255 >> 8);
						MaxImageG = (byte)(color_g * alpha + 255 >> 8);
						MaxImageB = (byte)(color_b * alpha + 255 >> 8);

						//get pixel from rendering surface
						cancelList_a = (byte)((cancelList[wrapperID+i]>>24)&0xff);
						cancelList_r = (byte)((cancelList[wrapperID+i]>>16)&0xff);
						cancelList_g = (byte)((cancelList[wrapperID+i]>>8)&0xff);
						cancelList_b = (byte)((cancelList[wrapperID+i])&0xff);
						
						// Destination channels are multiplied by destination alpha, matching the
						// source's multiplication by its alpha just above.
						byte cancelList_RealR = (byte)(cancelList_r * cancelList_a + 255 >> 8);
						byte cancelList_RealG = (byte)(cancelList_g * cancelList_a + 255 >> 8);
						byte cancelList_RealB = (byte)(cancelList_b * cancelList_a + 255 >> 8);
						
						byte cancelList_ = (byte)(255-cancelList_a);
						byte alpha_ = (byte)(255-alpha);
								
		
						// Per channel, the larger of source times destination alpha and
						// destination times source alpha is kept, plus each side's share where the
						// other is transparent. With both alphas 255, S=200 and D=100 give
						// max(51000, 25500) + 0 + 0 + 255 = 51255 >> 8 = 200, the lighter value.
						cancelList_r = (byte)(Math.Max(MaxImageR*cancelList_a, cancelList_RealR*alpha) + MaxImageR*cancelList_ + cancelList_RealR*alpha_ + 255 >> 8);
						cancelList_g = (byte)(Math.Max(MaxImageG*cancelList_a, cancelList_RealG*alpha) + MaxImageG*cancelList_ + cancelList_RealG*alpha_ + 255 >> 8);
						cancelList_b = (byte)(Math.Max(MaxImageB*cancelList_a, cancelList_RealB*alpha) + MaxImageB*cancelList_ + cancelList_RealB*alpha_ + 255 >> 8);
						// Result alpha is Sa + Da - Sa*Da and is never below either input. Sa=128
						// and Da=128 give 128 + 128 - ((16384 + 255) >> 8) = 128 + 128 - 64 = 192.
						cancelList_a = (byte)(alpha + cancelList_a - (alpha * cancelList_a + 255 >> 8));
		
						//write pixel
						cancelList[wrapperID+i] = (cancelList_a<<24) + (cancelList_r<<16) + (cancelList_g<<8) + (cancelList_b);
					}
				}
			}
        }
        /// <summary>
        /// This overload applies one packed ARGB colour (activeLog) to every pixel, with firstFont
        /// as the coverage array and lastLock as its start. RGB is unpacked once before the loop.
        /// Alpha is re-read inside the loop because each step's coverage scaling overwrites it.
        /// </summary>
        internal override void CleanGroup(int[] cancelList, int wrapperID, int addressList, int activeLog, byte[] firstFont, int lastLock)
        {
            byte cancelList_b, cancelList_g, cancelList_r, cancelList_a;
			byte MaxImageR, MaxImageG, MaxImageB, alpha, color_r, color_g, color_b;
			
			//Blend mode faster
			color_r = (byte)((activeLog>>16) & 0xff);
			color_g = (byte)((activeLog>>8) & 0xff);
			color_b = (byte)((activeLog) & 0xff);
			
			for (int i=0; i<addressList; i++)
			{
				if (firstFont[lastLock+i]!=0)
				{
					alpha = (byte)((activeLog>>24) & 0xff);

					if (firstFont[lastLock+i]<255)
					{
						alpha = (byte)((firstFont[lastLock+i]*alpha+0xff)>>8);
					}

					if (alpha!=0)
					{
						//premul color
						MaxImageR = (byte)(color_r * alpha + 255 >> 8);
						MaxImageG = (byte)(color_g * alpha + 255 >> 8);
						MaxImageB = (byte)(color_b * alpha + 255 >> 8);

						//get pixel from rendering surface
						cancelList_a = (byte)((cancelList[wrapperID+i]>>24)&0xff);
						cancelList_r = (byte)((cancelList[wrapperID+i]>>16)&0xff);
						cancelList_g = (byte)((cancelList[wrapperID+i]>>8)&0xff);
						cancelList_b = (byte)((cancelList[wrapperID+i])&0xff);
						
						byte cancelList_RealR = (byte)(cancelList_r * cancelList_a + 255 >> 8);
						byte cancelList_RealG = (byte)(cancelList_g * cancelList_a + 255 >> 8);
						byte cancelList_RealB = (byte)(cancelList_b * cancelList_a + 255 >> 8);
						
						byte cancelList_ = (byte)(255-cancelList_a);
						byte alpha_ = (byte)(255-alpha);
								
		
						cancelList_r = (byte)(Math.Max(MaxImageR*cancelList_a, cancelList_RealR*alpha) + MaxImageR*cancelList_ + cancelList_RealR*alpha_ + 255 >> 8);
						cancelList_g = (byte)(Math.Max(MaxImageG*cancelList_a, cancelList_RealG*alpha) + MaxImageG*cancelList_ + cancelList_RealG*alpha_ + 255 >> 8);
						cancelList_b = (byte)(Math.Max(MaxImageB*cancelList_a, cancelList_RealB*alpha) + MaxImageB*cancelList_ + cancelList_RealB*alpha_ + 255 >> 8);
						cancelList_a = (byte)(alpha + cancelList_a - (alpha * cancelList_a + 255 >> 8));
		
						//write pixel
						cancelList[wrapperID+i] = (cancelList_a<<24) + (cancelList_r<<16) + (cancelList_g<<8) + (cancelList_b);
					}
				}
			}
        }
        /// <summary>
        /// Byte-buffer form: each pixel is four bytes in R, G, B, A order, starting at offset + 4*i
        /// in both source and destination. Coverage stays one byte per pixel.
        /// </summary>
        internal override void CleanGroup(byte[] cancelList, int wrapperID, int addressList, byte[] activeLog, int firstFont, byte[] lastLock, int syncObjectEnabled)
        {
			byte cancelList_b, cancelList_g, cancelList_r, cancelList_a;
			byte MaxImageR, MaxImageG, MaxImageB, alpha, color_r, color_g, color_b;
			for (int i=0; i<addressList; i++)
			{
				if (lastLock[syncObjectEnabled+i]!=0)
				{
					color_r = activeLog[firstFont+4*i];
					color_g = activeLog[firstFont+4*i+1];
					color_b = activeLog[firstFont+4*i+2];
					alpha = activeLog[firstFont+4*i+3];
	
					if (lastLock[syncObjectEnabled+i]<255)
					{
						alpha = (byte)((lastLock[syncObjectEnabled+i]*alpha+0xff)>>8);
					}
					
					if (alpha!=0)
					{
						//premul color
						MaxImageR = (byte)(color_r * alpha + 255 >> 8);
						MaxImageG = (byte)(color_g * alpha + 255 >> 8);
						MaxImageB = (byte)(color_b * alpha + 255 >> 8);

						//get pixel from rendering surface
						cancelList_r = cancelList[wrapperID+4*i];
						cancelList_g = cancelList[wrapperID+4*i+1];
						cancelList_b = cancelList[wrapperID+4*i+2];
						cancelList_a = cancelList[wrapperID+4*i+3];

						byte cancelList_RealR = (byte)(cancelList_r * cancelList_a + 255 >> 8);
						byte cancelList_RealG = (byte)(cancelList_g * cancelList_a + 255 >> 8);
						byte cancelList_RealB = (byte)(cancelList_b * cancelList_a + 255 >> 8);
						
						byte cancelList_ = (byte)(255-cancelList_a);
						byte alpha_ = (byte)(255-alpha);
						
		
						cancelList_r = (byte)(Math.Max(MaxImageR*cancelList_a, cancelList_RealR*alpha) + MaxImageR*cancelList_ + cancelList_RealR*alpha_ + 255 >> 8);
						cancelList_g = (byte)(Math.Max(MaxImageG*cancelList_a, cancelList_RealG*alpha) + MaxImageG*cancelList_ + cancelList_RealG*alpha_ + 255 >> 8);
						cancelList_b = (byte)(Math.Max(MaxImageB*cancelList_a, cancelList_RealB*alpha) + MaxImageB*cancelList_ + cancelList_RealB*alpha_ + 255 >> 8);
						cancelList_a = (byte)(alpha + cancelList_a - (alpha * cancelList_a + 255 >> 8));
		
						//write pixel
						cancelList[wrapperID+4*i] = cancelList_r;
						cancelList[wrapperID+4*i+1] = cancelList_g;
						cancelList[wrapperID+4*i+2] = cancelList_b;
						cancelList[wrapperID+4*i+3] = cancelList_a;
					}
				}
			}
        }
        /// <summary>
        /// Byte-buffer destination with a single packed ARGB source colour; firstFont is the
        /// coverage array and lastLock its offset.
        /// </summary>
        internal override void CleanGroup(byte[] cancelList, int wrapperID, int addressList, int activeLog, byte[] firstFont, int lastLock)
        {
            byte cancelList_b, cancelList_g, cancelList_r, cancelList_a;
			byte MaxImageR, MaxImageG, MaxImageB, alpha, color_r, color_g, color_b;
			
			//Blend mode faster
			color_r = (byte)((activeLog>>16) & 0xff);
			color_g = (byte)((activeLog>>8) & 0xff);
			color_b = (byte)((activeLog) & 0xff);
				
			for (int i=0; i<addressList; i++)
			{
				if (firstFont[lastLock+i]!=0)
				{
					alpha = (byte)((activeLog>>24) & 0xff);

					if (firstFont[lastLock+i]<255)
					{
						alpha = (byte)((firstFont[lastLock+i]*alpha+0xff)>>8);
					}

					if (alpha!=0)
					{
						//premul color
						MaxImageR = (byte)(color_r * alpha + 255 >> 8);
						MaxImageG = (byte)(color_g * alpha + 255 >> 8);
						MaxImageB = (byte)(color_b * alpha + 255 >> 8);

						//get pixel from rendering surface
						cancelList_r = cancelList[wrapperID+4*i];
						cancelList_g = cancelList[wrapperID+4*i+1];
						cancelList_b = cancelList[wrapperID+4*i+2];
						cancelList_a = cancelList[wrapperID+4*i+3];

						byte cancelList_RealR = (byte)(cancelList_r * cancelList_a + 255 >> 8);
						byte cancelList_RealG = (byte)(cancelList_g * cancelList_a + 255 >> 8);
						byte cancelList_RealB = (byte)(cancelList_b * cancelList_a + 255 >> 8);
						
						byte cancelList_ = (byte)(255-cancelList_a);
						byte alpha_ = (byte)(255-alpha);
						
		
						cancelList_r = (byte)(Math.Max(MaxImageR*cancelList_a, cancelList_RealR*alpha) + MaxImageR*cancelList_ + cancelList_RealR*alpha_ + 255 >> 8);
						cancelList_g = (byte)(Math.Max(MaxImageG*cancelList_a, cancelList_RealG*alpha) + MaxImageG*cancelList_ + cancelList_RealG*alpha_ + 255 >> 8);
						cancelList_b = (byte)(Math.Max(MaxImageB*cancelList_a, cancelList_RealB*alpha) + MaxImageB*cancelList_ + cancelList_RealB*alpha_ + 255 >> 8);
						cancelList_a = (byte)(alpha + cancelList_a - (alpha * cancelList_a + 255 >> 8));
		
						//write pixel
						cancelList[wrapperID+4*i] = cancelList_r;
						cancelList[wrapperID+4*i+1] = cancelList_g;
						cancelList[wrapperID+4*i+2] = cancelList_b;
						cancelList[wrapperID+4*i+3] = cancelList_a;
					}
				}
			}
        }
        /// <summary>
        /// Destination pixels are three bytes (R, G, B) with no alpha, so alphaQ fixes destination
        /// alpha at 255. That makes cancelList_ zero and leaves max(S*255, D*Sa) + D*(255-Sa). The
        /// source stays four bytes per pixel.
        /// </summary>
        internal override void ViewGroup(byte[] cancelList, int wrapperID, int addressList, byte[] activeLog, int firstFont, byte[] lastLock, int syncObjectEnabled)
        {
            // premul alpha
			byte alphaQ = 255;
			byte cancelList_b, cancelList_g, cancelList_r;
			byte cancelList_RealR, cancelList_RealG, cancelList_RealB;
			byte MaxImageR, MaxImageG, MaxImageB, alpha, color_r, color_g, color_b;

			byte cancelList_ = (byte)(255-alphaQ);
				
			for (int i=0; i<addressList; i++)
			{
				if (lastLock[syncObjectEnabled+i]!=0)
				{
					color_r = activeLog[firstFont+4*i];
					color_g = activeLog[firstFont+4*i+1];
					color_b = activeLog[firstFont+4*i+2];
					alpha = activeLog[firstFont+4*i+3];

					if (lastLock[syncObjectEnabled+i]<255)
					{
						alpha = (byte)((lastLock[syncObjectEnabled+i]*alpha+0xff)>>8);
					}
					
					if (alpha!=0)
					{
						//premul color
						MaxImageR = (byte)(color_r * alpha + 255 >> 8);
						MaxImageG = (byte)(color_g * alpha + 255 >> 8);
						MaxImageB = (byte)(color_b * alpha + 255 >> 8);
						
						cancelList_r = cancelList[wrapperID+3*i];
						cancelList_g = cancelList[wrapperID+3*i+1];
						cancelList_b = cancelList[wrapperID+3*i+2];
						
						
						// Multiplying by alphaQ = 255 returns the channel unchanged, since (c*255
						// + 255) >> 8 = c for every byte. For example, 100 gives 25755 >> 8 = 100.
						cancelList_RealR = (byte)(cancelList_r * alphaQ + 255 >> 8);
						cancelList_RealG = (byte)(cancelList_g * alphaQ + 255 >> 8);
						cancelList_RealB = (byte)(cancelList_b * alphaQ + 255 >> 8);
						
						byte alpha_ = (byte)(255-alpha);
						
		
						cancelList_r = (byte)(Math.Max(MaxImageR*alphaQ, cancelList_RealR*alpha) + MaxImageR*cancelList_ + cancelList_RealR*alpha_ + 255 >> 8);
						cancelList_g = (byte)(Math.Max(MaxImageG*alphaQ, cancelList_RealG*alpha) + MaxImageG*cancelList_ + cancelList_RealG*alpha_ + 255 >> 8);
						cancelList_b = (byte)(Math.Max(MaxImageB*alphaQ, cancelList_RealB*alpha) + MaxImageB*cancelList_ + cancelList_RealB*alpha_ + 255 >> 8);
		
						//write pixel
						cancelList[wrapperID+3*i] = cancelList_r;
						cancelList[wrapperID+3*i+1] = cancelList_g;
						cancelList[wrapperID+3*i+2] = cancelList_b;
					}
				}
			}
        }
        /// <summary>
        /// Single-colour version of the RGB blend; no alpha is written because the destination has
        /// no alpha byte.
        /// </summary>
        internal override void ViewGroup(byte[] cancelList, int wrapperID, int addressList, int activeLog, byte[] firstFont, int lastLock)
        {
            // premul alpha
			byte alphaQ = 255;
			byte cancelList_b, cancelList_g, cancelList_r;
			byte cancelList_RealR, cancelList_RealG, cancelList_RealB;
			byte MaxImageR, MaxImageG, MaxImageB, alpha, color_r, color_g, color_b;
			
			byte cancelList_ = (byte)(255-alphaQ);
			
			//Blend mode faster
			color_r = (byte)((activeLog>>16) & 0xff);
			color_g = (byte)((activeLog>>8) & 0xff);
			color_b = (byte)((activeLog) & 0xff);
				
			for (int i=0; i<addressList; i++)
			{
				if (firstFont[lastLock+i]!=0)
				{
					alpha = (byte)((activeLog>>24) & 0xff);

					if (firstFont[lastLock+i]<255)
					{
						alpha = (byte)((firstFont[lastLock+i]*alpha+0xff)>>8);
					}

					if (alpha!=0)
					{
						//premul color
						MaxImageR = (byte)(color_r * alpha + 255 >> 8);
						MaxImageG = (byte)(color_g * alpha + 255 >> 8);
						MaxImageB = (byte)(color_b * alpha + 255 >> 8);
						
						cancelList_r = cancelList[wrapperID+3*i];
						cancelList_g = cancelList[wrapperID+3*i+1];
						cancelList_b = cancelList[wrapperID+3*i+2];
						
						
						cancelList_RealR = (byte)(cancelList_r * alphaQ + 255 >> 8);
						cancelList_RealG = (byte)(cancelList_g * alphaQ + 255 >> 8);
						cancelList_RealB = (byte)(cancelList_b * alphaQ + 255 >> 8);
						
						byte alpha_ = (byte)(255-alpha);
						
		
						cancelList_r = (byte)(Math.Max(MaxImageR*alphaQ, cancelList_RealR*alpha) + MaxImageR*cancelList_ + cancelList_RealR*alpha_ + 255 >> 8);
						cancelList_g = (byte)(Math.Max(MaxImageG*alphaQ, cancelList_RealG*alpha) + MaxImageG*cancelList_ + cancelList_RealG*alpha_ + 255 >> 8);
						cancelList_b = (byte)(Math.Max(MaxImageB*alphaQ, cancelList_RealB*alpha) + MaxImageB*cancelList_ + cancelList_RealB*alpha_ + 255 >> 8);
		
						//write pixel
						cancelList[wrapperID+3*i] = cancelList_r;
						cancelList[wrapperID+3*i+1] = cancelList_g;
						cancelList[wrapperID+3*i+2] = cancelList_b;
					}
				}
			}
        }
        /// <summary>
        /// The destination is one byte per pixel, and the source is two bytes per pixel: a value,
        /// then its alpha. The value is multiplied by the coverage-scaled alpha and the destination
        /// is taken as opaque through alphaQ. The result is max(A*255, D*alpha) + D*(255-alpha),
        /// and no alpha is stored.
        /// </summary>
        internal override void ResolveFile(byte[] cancelList, int wrapperID, int addressList, byte[] activeLog, int firstFont, byte[] lastLock, int syncObjectEnabled)
        {
            // one channel alpha mask
			int alphaQ = 255;
			byte cancelList_a, MaskA;
			byte alpha, A;
			byte alphaQ_ = (byte)(255-alphaQ);
			
			for (int i=0; i<addressList; i++)
			{
				if (lastLock[syncObjectEnabled+i]!=0)
				{
					A = activeLog[firstFont+2*i];
					alpha = activeLog[firstFont+2*i+1];
					
					if (lastLock[syncObjectEnabled+i]<255)
					{
						alpha = (byte)((lastLock[syncObjectEnabled+i]*alpha+0xff)>>8);
					}
						
					if (alpha!=0)
					{
						A = (byte)((alpha*A + 255) >> 8);
						MaskA = cancelList[wrapperID+i];
						cancelList_a = (byte)((MaskA*alphaQ + 255) >> 8);
		
						byte alpha_ = (byte)(255-alpha);
		
						// alphaQ_ is zero, so the A*alphaQ_ term drops out. With A=50 after
						// scaling, D=200 and alpha=128: max(12750, 25600) + 200*127 + 255 = 51255
						// >> 8 = 200.
						MaskA = (byte)(Math.Max(A*alphaQ, cancelList_a*alpha) + A*alphaQ_ + cancelList_a*alpha_ + 255 >> 8);
	
						cancelList[wrapperID+i] = MaskA;
					}
				}
			}
        }
        /// <summary>
        /// Packed form: the low byte of activeLog is the mask value and the next byte its alpha,
        /// unlike the ARGB packing of the colour overloads.
        /// </summary>
        internal override void ResolveFile(byte[] cancelList, int wrapperID, int addressList, int activeLog, byte[] firstFont, int lastLock)
        {
            // one channel alpha mask
			byte alphaQ = 255;
			byte cancelList_a, MaskA, A, alpha;
			byte colorA = (byte)((activeLog) & 0xff);
			
			for (int i=0; i<addressList; i++)
			{
				if (firstFont[lastLock+i]!=0)
				{
					alpha = (byte)((activeLog>>8) & 0xff);

					if (firstFont[lastLock+i]<255)
					{
						alpha = (byte)((firstFont[lastLock+i]*alpha+0xff)>>8);
					}

					if (alpha!=0)
					{
						A = (byte)((alpha*colorA + 255) >> 8);
						MaskA = cancelList[wrapperID+i];
						cancelList_a = (byte)((MaskA*alphaQ + 255) >> 8);
	
						byte alphaQ_ = (byte)(255-alphaQ);
						byte alpha_ = (byte)(255-alpha);
	
						MaskA = (byte)(Math.Max(A*alphaQ, cancelList_a*alpha) + A*alphaQ_ + cancelList_a*alpha_ + 255 >> 8);
	
						cancelList[wrapperID+i] = MaskA;
					}
				}
			}
        }
        /// <summary>
        /// Source and destination are both two bytes per pixel: a value followed by its alpha. The
        /// destination value is multiplied by its own alpha into AMask and blended with the same
        /// max pattern. The new alpha is Sa + Da - Sa*Da.
        /// </summary>
        internal override void ChangeImage(byte[] cancelList, int wrapperID, int addressList, byte[] activeLog, int firstFont, byte[] lastLock, int syncObjectEnabled)
        {
            //2 channel mask
			byte alpha, AMask;
			byte AB, AB_a, AB_b, alphaQ, alpha_;
			for (int i=0; i<addressList; i++)
			{
				if (lastLock[syncObjectEnabled+i]!=0)
				{
					AB = activeLog[firstFont+2*i];
					alpha = activeLog[firstFont+2*i+1];
						
					if (lastLock[syncObjectEnabled+i]<255)
					{
						alpha = (byte)((lastLock[syncObjectEnabled+i]*alpha+0xff)>>8);
					}
						
					if (alpha!=0)
					{
						AB = (byte)((alpha*AB + 255) >> 8);
						AB_a = cancelList[wrapperID+2*i];
						AB_b = cancelList[wrapperID+2*i+1];
						AMask = (byte)((AB_b*AB_a + 255) >> 8);
						
						alpha_ = (byte)(255 - alpha);
						// Here alphaQ is the destination's transparent share, 255 - Da, rather
						// than the fixed 255 used elsewhere.
						alphaQ = (byte)(255 - AB_b);
		
						AB_a = (byte)(Math.Max(AB*AB_b, AMask*alpha)
							+ AB*alphaQ + AMask*alpha_ + 255 >> 8);
						AB_b = (byte)(alpha + AB_b - (alpha * AB_b + 255 >> 8));
	
						cancelList[wrapperID+2*i] = AB_a;
						cancelList[wrapperID+2*i+1] = AB_b;
					}
				}
			}
        }
        /// <summary>
        /// Single-source form: the low byte of activeLog is the value and the next byte its alpha,
        /// with coverage read from firstFont starting at lastLock.
        /// </summary>
        internal override void ChangeImage(byte[] cancelList, int wrapperID, int addressList, int activeLog, byte[] firstFont, int lastLock)
        {
            byte alpha, AMask;
			byte AB, AB_a, AB_b, alphaQ, alpha_;
			byte ABValue = (byte)((activeLog) & 0xff);
			for (int i=0; i<addressList; i++)
			{
				if (firstFont[lastLock+i]!=0)
				{
					alpha = (byte)((activeLog>>8) & 0xff);

					if (firstFont[lastLock+i]<255)
					{
						alpha = (byte)((firstFont[lastLock+i]*alpha+0xff)>>8);
					}
						
					if (alpha!=0)
					{
						AB = (byte)((alpha*ABValue + 255) >> 8);
						AB_a = cancelList[wrapperID+2*i];
						AB_b = cancelList[wrapperID+2*i+1];
						AMask = (byte)((AB_b*AB_a + 255) >> 8);

						alpha_ = (byte)(255 - alpha);
						alphaQ = (byte)(255 - AB_b);
		
						AB_a = (byte)(Math.Max(AB*AB_b, AMask*alpha)
							+ AB*alphaQ + AMask*alpha_ + 255 >> 8);
						AB_b = (byte)(alpha + AB_b - (alpha * AB_b + 255 >> 8));
	
						cancelList[wrapperID+2*i] = AB_a;
						cancelList[wrapperID+2*i+1] = AB_b;
					}
				}
			}
        }
    }
}
