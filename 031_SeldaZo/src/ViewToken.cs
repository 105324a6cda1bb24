/*
 * Blends a run of source pixels into a destination, gating each pixel by a byte coverage array.
 * Each colour channel uses S*Da + D*Sa - 2*S*D + S*(255-Da) + D*(255-Sa), as in an exclusion
 * blend, and alpha becomes Sa + Da - Sa*Da. The four overloads cover 32-bit ARGB ints and 4-byte
 * RGBA buffers, each with either a per-pixel source array or one packed colour. Source colours are
 * used as given rather than multiplied by their alpha, and partial coverage scales colour and
 * alpha together.
 */
namespace SeldaZo
{
	internal class ViewToken : DriveEditor
	{
        public ViewToken() { }
        
        /// <summary>
        /// Arguments are the destination ints and start, the pixel count, the source ints and
        /// start, and the coverage bytes and start. Pixel i uses index start + i in each array.
        /// </summary>
        internal override void CleanGroup(int[] cancelList, int wrapperID, int addressList, int[] activeLog, int firstFont, byte[] lastLock, int syncObjectEnabled)
        {
            	byte cancelList_b, cancelList_g, cancelList_r, cancelList_a;
			byte alpha, color_r, color_g, color_b;
			byte alphaQ = 255;
			for (int i=0; i<addressList; i++)
			{
				if (lastLock[syncObjectEnabled+i]!=0)
				{
					alpha = (byte)((activeLog[firstFont+i]>>24) & 0xff);
					color_r = (byte)((activeLog[firstFont+i]>>16) & 0xff);
					color_g = (byte)((activeLog[firstFont+i]>>8) & 0xff);
					color_b = (byte)((activeLog[firstFont+i]) & 0xff);

					// Partial coverage scales all four source channels, keeping colour in
					// proportion to alpha. Coverage 0 is skipped above, and 255 needs no scaling.
					if (lastLock[syncObjectEnabled+i]<0xff)
					{
						color_r = (byte)((lastLock[syncObjectEnabled+i]*color_r+0xff)>>8);
						color_g = (byte)((lastLock[syncObjectEnabled+i]*color_g+0xff)>>8);
						color_b = (byte)((lastLock[syncObjectEnabled+i]*color_b+0xff)>>8);
						alpha = (byte)((lastLock[syncObjectEnabled+i]*alpha+0xff)>>8);
					}
					
					// A zero alpha after scaling skips the pixel and leaves the destination as it
					// was.
					if (alpha!=0)
					{
						//pixel color
						cancelList_a = (byte)((cancelList[wrapperID+i]>>24)&0xff);
						cancelList_r = (byte)((cancelList[wrapperID+i]>>16)&0xff);
						cancelList_g = (byte)((cancelList[wrapperID+i]>>8)&0xff);
						cancelList_b = (byte)((cancelList[wrapperID+i])&0xff);
	
						//merge state
						byte cancelList_ = (byte)(alphaQ-cancelList_a);
						byte alpha_ = (byte)(alphaQ-alpha);
						
						
						// cancelList_ and alpha_ are 255 minus the alphas, so the alpha-weighted
						// terms sum to 255*S + 255*D. Each channel therefore reduces to (S*(255-D)
						// + D*(255-S) + 255) >> 8, which stays within 0..255. For example, S=D=128
						// gives 2*128*127 + 255 = 32767 >> 8 = 127, S=255 with D=0 gives 65280 >>
						// 8 = 255, and S=D=255 gives 0.
						cancelList_r = (byte)((color_r*cancelList_a + cancelList_r*alpha - 2*color_r*cancelList_r + color_r*cancelList_ + cancelList_r*alpha_ + 255) >> 8);
						cancelList_g = (byte)((color_g*cancelList_a + cancelList_g*alpha - 2*color_g*cancelList_g + color_g*cancelList_ + cancelList_g*alpha_ + 255) >> 8);
						cancelList_b = (byte)((color_b*cancelList_a + cancelList_b*alpha - 2*color_b*cancelList_b + color_b*cancelList_ + cancelList_b*alpha_ + 255) >> 8);
						// Result alpha is Sa + Da - Sa*Da. An opaque source gives 255 + Da - Da =
						// 255 for any destination alpha, since (255*Da + 255) >> 8 equals Da.
						cancelList_a = (byte)(alpha+cancelList_a-((alpha*cancelList_a+255)>>8));
		
						//write pixel
						cancelList[wrapperID+i] = (cancelList_a<<24)+(cancelList_r<<16)+(cancelList_g<<8)+cancelList_b;
					}
				}
			}
        }
        /// <summary>
        /// Packed-colour form: activeLog is one ARGB int for every pixel, and firstFont and
        /// lastLock are the coverage array and its offset. All four channels are re-read each step
        /// because coverage scaling overwrites them.
        /// </summary>
        internal override void CleanGroup(int[] cancelList, int wrapperID, int addressList, int activeLog, byte[] firstFont, int lastLock)
        {
            byte cancelList_a, cancelList_r, cancelList_g, cancelList_b;
			byte alpha, color_r, color_g, color_b;
			byte alphaQ = 255;
			for (int i=0; i<addressList; i++)
			{
				if (firstFont[lastLock+i]!=0)
				{
					alpha = (byte)((activeLog>>24) & 0xff);
					color_r = (byte)((activeLog>>16) & 0xff);
					color_g = (byte)((activeLog>>8) & 0xff);
					color_b = (byte)((activeLog) & 0xff);

					if (firstFont[lastLock+i]<0xff)
					{
						color_r = (byte)((firstFont[lastLock+i]*color_r+0xff)>>8);
						color_g = (byte)((firstFont[lastLock+i]*color_g+0xff)>>8);
						color_b = (byte)((firstFont[lastLock+i]*color_b+0xff)>>8);
						alpha = (byte)((firstFont[lastLock+i]*alpha+0xff)>>8);
					}
					
					if (alpha!=0)
					{
						//pixel color
						cancelList_a = (byte)((cancelList[wrapperID+i]>>24)&0xff);
						cancelList_r = (byte)((cancelList[wrapperID+i]>>16)&0xff);
						cancelList_g = (byte)((cancelList[wrapperID+i]>>8)&0xff);
						cancelList_b = (byte)((cancelList[wrapperID+i])&0xff);
	
						//merge state
						byte cancelList_ = (byte)(alphaQ-cancelList_a);
						byte alpha_ = (byte)(alphaQ-alpha);
						
						
						cancelList_r = (byte)((color_r*cancelList_a + cancelList_r*alpha - 2*color_r*cancelList_r + color_r*cancelList_ + cancelList_r*alpha_ + 255) >> 8);
						cancelList_g = (byte)((color_g*cancelList_a + cancelList_g*alpha - 2*color_g*cancelList_g + color_g*cancelList_ + cancelList_g*alpha_ + 255) >> 8);
						cancelList_b = (byte)((color_b*cancelList_a + cancelList_b*alpha - 2*color_b*cancelList_b + color_b*cancelList_ + cancelList_b*alpha_ + 255) >> 8);
						cancelList_a = (byte)(alpha+cancelList_a-((alpha*cancelList_a+255)>>8));
		
						//write pixel
						cancelList[wrapperID+i] = (cancelList_a<<24)+(cancelList_r<<16)+(cancelList_g<<8)+cancelList_b;
					}
				}
			}
        }
        /// <summary>
        /// Byte-buffer form: four bytes per pixel in R, G, B, A order at offset + 4*i in both
        /// buffers, and one coverage byte per pixel.
        /// </summary>
        internal override void CleanGroup(byte[] cancelList, int wrapperID, int addressList, byte[] activeLog, int firstFont, byte[] lastLock, int syncObjectEnabled)
        {
            byte cancelList_b, cancelList_g, cancelList_r, cancelList_a;
			byte alpha, color_r, color_g, color_b;
			byte alphaQ = 255;
			for (int i=0; i<addressList; i++)
			{
				if (lastLock[syncObjectEnabled+i]!=0)
				{
					color_r = activeLog[firstFont+4*i];
					color_g = activeLog[firstFont+4*i+1];
					color_b = activeLog[firstFont+4*i+2];
					alpha = activeLog[firstFont+4*i+3];

					if (lastLock[syncObjectEnabled+i]<0xff)
					{
						color_r = (byte)((lastLock[syncObjectEnabled+i]*color_r+0xff)>>8);
						color_g = (byte)((lastLock[syncObjectEnabled+i]*color_g+0xff)>>8);
						color_b = (byte)((lastLock[syncObjectEnabled+i]*color_b+0xff)>>8);
						alpha = (byte)((lastLock[syncObjectEnabled+i]*alpha+0xff)>>8);
					}
					
					if (alpha!=0)
					{
						//pixel color
						cancelList_r = cancelList[wrapperID+4*i];
						cancelList_g = cancelList[wrapperID+4*i+1];
						cancelList_b = cancelList[wrapperID+4*i+2];
						cancelList_a = cancelList[wrapperID+4*i+3];
	
						//merge state
						byte cancelList_ = (byte)(alphaQ-cancelList_a);
						byte alpha_ = (byte)(alphaQ-alpha);
						
						
						cancelList_r = (byte)((color_r*cancelList_a + cancelList_r*alpha - 2*color_r*cancelList_r + color_r*cancelList_ + cancelList_r*alpha_ + 255) >> 8);
						cancelList_g = (byte)((color_g*cancelList_a + cancelList_g*alpha - 2*color_g*cancelList_g + color_g*cancelList_ + cancelList_g*alpha_ + 255) >> 8);
						cancelList_b = (byte)((color_b*cancelList_a + cancelList_b*alpha - 2*color_b*cancelList_b + color_b*cancelList_ + cancelList_b*alpha_ + 255) >> 8);
						cancelList_a = (byte)(alpha+cancelList_a-((alpha*cancelList_a+255)>>8));
		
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
        /// Byte-buffer destination with a single packed ARGB source colour, unpacked afresh for
        /// each covered pixel so earlier coverage scaling does not carry over.
        /// </summary>
        internal override void CleanGroup(byte[] cancelList, int wrapperID, int addressList, int activeLog, byte[] firstFont, int lastLock)
        {
            byte cancelList_b, cancelList_g, cancelList_r, cancelList_a;
			byte alpha, color_r, color_g, color_b;
			byte alphaQ = 255;
			for (int i=0; i<addressList; i++)
			{
				if (firstFont[lastLock+i]!=0)
				{
					alpha = (byte)((activeLog>>24) & 0xff);
					color_r = (byte)((activeLog>>16) & 0xff);
					color_g = (byte)((activeLog>>8) & 0xff);
					color_b = (byte)((activeLog) & 0xff);

					if (firstFont[lastLock+i]<0xff)
					{
						color_r = (byte)((firstFont[lastLock+i]*color_r+0xff)>>8);
						color_g = (byte)((firstFont[lastLock+i]*color_g+0xff)>>8);
						color_b = (byte)((firstFont[lastLock+i]*color_b+0xff)>>8);
						alpha = (byte)((firstFont[lastLock+i]*alpha+0xff)>>8);
					}
					
					if (alpha!=0)
					{
						//pixel color
						cancelList_r = cancelList[wrapperID+4*i];
						cancelList_g = cancelList[wrapperID+4*i+1];
						cancelList_b = cancelList[wrapperID+4*i+2];
						cancelList_a = cancelList[wrapperID+4*i+3];
	
						//merge state
						byte cancelList_ = (byte)(alphaQ-cancelList_a);
						byte alpha_ = (byte)(alphaQ-alpha);
						
						
						cancelList_r = (byte)((color_r*cancelList_a + cancelList_r*alpha - 2*color_r*cancelList_r + color_r*cancelList_ + cancelList_r*alpha_ + 255) >> 8);
						cancelList_g = (byte)((color_g*cancelList_a + cancelList_g*alpha - 2*color_g*cancelList_g + color_g*cancelList_ + cancelList_g*alpha_ + 255) >> 8);
						cancelList_b = (byte)((color_b*cancelList_a + cancelList_b*alpha - 2*color_b*cancelList_b + color_b*cancelList_ + cancelList_b*alpha_ + 255) >> 8);
						cancelList_a = (byte)(alpha+cancelList_a-((alpha*cancelList_a+255)>>8));
		
						//write pixel
						cancelList[wrapperID+4*i] = cancelList_r;
						cancelList[wrapperID+4*i+1] = cancelList_g;
						cancelList[wrapperID+4*i+2] = cancelList_b;
						cancelList[wrapperID+4*i+3] = cancelList_a;
					}
				}
			}
        }
    }
}
