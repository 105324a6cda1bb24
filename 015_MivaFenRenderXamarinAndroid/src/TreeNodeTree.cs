/*
 * Blends source pixels over a destination buffer in place using double-precision weights. The
 * effective source alpha divided by 255 gives the source weight. When the destination alpha is
 * below 255, the output alpha becomes da + w - da*w and the weight is divided by it, so colour
 * mixes relative to the combined coverage. Each channel is then dst*(1-w) + src*w, truncated to a
 * byte. The layouts and parameter order match DialogResolver, and the layouts without a
 * destination alpha skip the alpha step.
 */
namespace MivaFen.Render.Xamarin.Android
{
	/// <summary>
	/// Overrides all ten DriveOptions methods, including the solid-colour ViewConnection whose base
	/// body does nothing.
	/// </summary>
	internal class TreeNodeTree: DriveOptions
	{
		public TreeNodeTree()
		{
		}
		/// <summary>
		/// Coverage is folded into alpha before any test, so coverage 0 gives (0+255)&gt;&gt;8 = 0
		/// and skips the pixel without a separate coverage check.
		/// </summary>
		internal override void RemoveDevice(int[] currentWindow, int managerLength, int currentMessage, int[] caption, int colorSet, byte[] generatorCount, int keywords)
		{
			byte dstAlpha, dstRed, dstGreen, dstBlue, srcAlpha, srcRed, srcGreen, srcBlue;
			double srcWeight, dstWeight, outAlpha;
			for (int i = 0; i < currentMessage; ++i)
			{
				// For example, alpha 255 at coverage 128 gives 32895>>8 = 128, and 255 at coverage
				// 255 gives 65280>>8 = 255.
				srcAlpha = (byte)((((caption[colorSet + i]>>24) & 0xFF)*generatorCount[keywords+i]+255)>>8);
				if (srcAlpha != 0)
				{
					// A fully opaque result copies the source int whole, with no floating-point
					// work.
					if (srcAlpha == 255)
						currentWindow[managerLength+i] = caption[colorSet + i];
					else
					{
						srcRed = (byte)((caption[colorSet+i]>>16) & 0xFF);
						srcGreen = (byte)((caption[colorSet+i]>>8) & 0xFF);
						srcBlue = (byte)(caption[colorSet+i] & 0xFF);
						dstAlpha = (byte)((currentWindow[managerLength+i]>>24) &0xFF);
						dstRed = (byte)((currentWindow[managerLength+i]>>16) & 0xFF);
						dstGreen = (byte)((currentWindow[managerLength+i]>>8) & 0xFF);
						dstBlue = (byte)(currentWindow[managerLength+i] & 0xFF);
						srcWeight = srcAlpha/255.0;
						// Only a translucent destination changes alpha. Because srcAlpha is
						// nonzero, outAlpha is at least srcWeight and above zero, so the division
						// is safe. With da 0, outAlpha equals srcWeight, the weight becomes
						// exactly 1, and the pixel takes the source colour.
						if (dstAlpha != 255)
						{
							outAlpha = dstAlpha/255.0;
							outAlpha = outAlpha+srcWeight-outAlpha*srcWeight;
							// The byte cast truncates, so the stored alpha can land one below the
							// exact product.
							dstAlpha = (byte)(outAlpha*255.0);
							srcWeight /= outAlpha;
						}
						// With an opaque destination the weights stay sa/255 and 1-sa/255, and
						// alpha stays 255. For example, sa 128 mixes the colours close to half and
						// half.
						dstWeight = 1-srcWeight;
						dstBlue = (byte)(dstBlue*dstWeight+srcBlue*srcWeight);
						dstGreen = (byte)(dstGreen*dstWeight+srcGreen*srcWeight);
						dstRed = (byte)(dstRed*dstWeight+srcRed*srcWeight);
						currentWindow[managerLength+i] = (dstAlpha << 24) + (dstRed << 16) + (dstGreen << 8) + dstBlue;
					}
				}
			}
		}
		/// <summary>
		/// caption is one packed colour for every pixel. Its alpha is scaled per pixel by coverage,
		/// so coverage 0 again yields zero and leaves the pixel unchanged. A result of 255 stores
		/// caption itself.
		/// </summary>
		internal override void RemoveDevice(int[] currentWindow, int managerLength, int currentMessage, int caption, byte[] colorSet, int generatorCount)
		{
			byte dstAlpha, dstRed, dstGreen, dstBlue;
			byte colorAlpha = (byte)((caption>>24) & 0xFF);
			byte srcAlpha;
			byte srcRed = (byte)((caption>>16) & 0xFF);
			byte srcGreen = (byte)((caption>>8) & 0xFF);
			byte srcBlue = (byte)((caption) & 0xFF);
			double srcWeight, dstWeight, outAlpha;
			for (int i = 0; i < currentMessage; ++i)
			{
				srcAlpha = (byte)((colorAlpha*colorSet[generatorCount+i]+255)>>8);
				if (srcAlpha != 0)
				{
					if (srcAlpha == 255)
						currentWindow[managerLength+i] = caption;
					else
					{
						dstAlpha = (byte)((currentWindow[managerLength+i]>>24)&0xFF);
						dstRed = (byte)((currentWindow[managerLength+i]>>16) & 0xFF);
						dstGreen = (byte)((currentWindow[managerLength+i]>>8) & 0xFF);
						dstBlue = (byte)(currentWindow[managerLength+i] & 0xFF);
						srcWeight = srcAlpha/255.0;
						if (dstAlpha != 255)
						{
							outAlpha = dstAlpha/255.0;
							outAlpha = outAlpha+srcWeight-outAlpha*srcWeight;
							dstAlpha = (byte)(outAlpha*255.0);
							srcWeight /= outAlpha;
						}
						dstWeight = 1-srcWeight;
						dstBlue = (byte)(dstBlue*dstWeight+srcBlue*srcWeight);
						dstGreen = (byte)(dstGreen*dstWeight+srcGreen*srcWeight);
						dstRed = (byte)(dstRed*dstWeight+srcRed*srcWeight);
						currentWindow[managerLength+i] = (dstAlpha << 24) + (dstRed << 16) + (dstGreen << 8) + dstBlue;
					}
				}
			}
		}
		/// <summary>
		/// The zero test here uses the unscaled source alpha, and coverage enters only through the
		/// weight, coverage*alpha/65025. There is no opaque shortcut: coverage 255 with alpha 255
		/// gives a weight of exactly 1.0 and a destination weight of 0.
		/// </summary>
		internal override void RemoveDevice(byte[] currentWindow, int managerLength, int currentMessage, byte[] caption, int colorSet, byte[] generatorCount, int keywords)
		{
			byte dstAlpha, dstRed, dstGreen, dstBlue, srcAlpha, srcRed, srcGreen, srcBlue;
			double srcWeight, dstWeight, outAlpha;
			for (int i = 0; i < currentMessage; ++i)
				if (generatorCount[keywords+i] != 0)
				{
					srcAlpha = caption[colorSet+4*i+3];
					if (srcAlpha != 0)
					{
						srcRed = caption[colorSet+4*i];
						srcGreen = caption[colorSet+4*i+1];
						srcBlue = caption[colorSet+4*i+2];
						dstRed = currentWindow[managerLength+4*i];
						dstGreen = currentWindow[managerLength+4*i+1];
						dstBlue = currentWindow[managerLength+4*i+2];
						dstAlpha = currentWindow[managerLength+4*i+3];
						// coverage*srcAlpha is an int product of at most 65025 before the two
						// double divisions.
						srcWeight = generatorCount[keywords+i]*srcAlpha/255.0/255.0;
						if (dstAlpha != 255)
						{
							outAlpha = dstAlpha/255.0;
							outAlpha = outAlpha+srcWeight-outAlpha*srcWeight;
							dstAlpha = (byte)(outAlpha*255.0);
							srcWeight /= outAlpha;
						}
						dstWeight = 1-srcWeight;
						dstBlue = (byte)(dstBlue*dstWeight+srcBlue*srcWeight);
						dstGreen = (byte)(dstGreen*dstWeight+srcGreen*srcWeight);
						dstRed = (byte)(dstRed*dstWeight+srcRed*srcWeight);
						currentWindow[managerLength+4*i] = dstRed;
						currentWindow[managerLength+4*i+1] = dstGreen;
						currentWindow[managerLength+4*i+2] = dstBlue;
						currentWindow[managerLength+4*i+3] = dstAlpha;
					}
				}
		}
		/// <summary>
		/// Raw alpha and coverage are both checked nonzero before scaling. Their scaled value is
		/// then at least 1 (1*1+255 = 256, &gt;&gt;8 = 1), so outAlpha below stays positive.
		/// </summary>
		internal override void RemoveDevice(byte[] currentWindow, int managerLength, int currentMessage, int caption, byte[] colorSet, int generatorCount)
		{
			byte dstAlpha, dstRed, dstGreen, dstBlue, srcAlpha;
			byte srcRed = (byte)((caption>>16) & 0xFF);
			byte srcGreen = (byte)((caption>>8) & 0xFF);
			byte srcBlue = (byte)((caption) & 0xFF);
			double srcWeight, dstWeight, outAlpha;
			for (int i = 0; i < currentMessage; ++i)
				if (colorSet[generatorCount+i] != 0)
				{
					srcAlpha = (byte)((caption>>24) & 0xFF);
					if (srcAlpha != 0)
					{
						srcAlpha = (byte)((srcAlpha*colorSet[generatorCount+i]+255)>>8);
						// At full opacity the source bytes replace the pixel, and the stored alpha
						// is 255.
						if (srcAlpha == 255)
						{
							currentWindow[managerLength+4*i] = srcRed;
							currentWindow[managerLength+4*i+1] = srcGreen;
							currentWindow[managerLength+4*i+2] = srcBlue;
							currentWindow[managerLength+4*i+3] = srcAlpha;
						}
						else
						{
							dstRed = currentWindow[managerLength+4*i];
							dstGreen = currentWindow[managerLength+4*i+1];
							dstBlue = currentWindow[managerLength+4*i+2];
							dstAlpha = currentWindow[managerLength+4*i+3];
							srcWeight = srcAlpha/255.0;
							if (dstAlpha != 255)
							{
								outAlpha = dstAlpha/255.0;
								outAlpha = outAlpha+srcWeight-outAlpha*srcWeight;
								dstAlpha = (byte)(outAlpha*255.0);
								srcWeight /= outAlpha;
							}
							dstWeight = 1-srcWeight;
							dstBlue = (byte)(dstBlue*dstWeight+srcBlue*srcWeight);
							dstGreen = (byte)(dstGreen*dstWeight+srcGreen*srcWeight);
							dstRed = (byte)(dstRed*dstWeight+srcRed*srcWeight);
							currentWindow[managerLength+4*i] = dstRed;
							currentWindow[managerLength+4*i+1] = dstGreen;
							currentWindow[managerLength+4*i+2] = dstBlue;
							currentWindow[managerLength+4*i+3] = dstAlpha;
						}
					}
				}
		}
		/// <summary>
		/// The destination is gray with no alpha, so the mix is a straight dst*(1-w) + src*gray*w
		/// with w = coverage*alpha/65025, and no alpha is tracked.
		/// </summary>
		internal override void SelectSymbol(byte[] currentWindow, int managerLength, int currentMessage, byte[] caption, int colorSet, byte[] generatorCount, int keywords)
		{
			byte dstGray, srcAlpha, srcGray;
			double srcWeight, dstWeight;
			for (int i = 0; i < currentMessage; ++i)
				if (generatorCount[keywords+i] != 0)
				{
					srcAlpha = caption[colorSet+2*i+1];
					if (srcAlpha != 0)
					{
						srcGray = caption[colorSet+2*i];
						dstGray = currentWindow[managerLength+i];
						srcWeight = generatorCount[keywords+i]*srcAlpha/255.0/255.0;
						dstWeight = 1-srcWeight;
						dstGray = (byte)(dstGray*dstWeight+srcGray*srcWeight);
						currentWindow[managerLength+i] = dstGray;
					}
				}
		}
		/// <summary>
		/// caption's byte 1 is alpha and byte 0 is gray. The srcAlpha test inside the loop never
		/// changes, so an alpha of zero leaves every pixel unchanged.
		/// </summary>
		internal override void SelectSymbol(byte[] currentWindow, int managerLength, int currentMessage, int caption, byte[] colorSet, int generatorCount)
		{
			byte dstGray;
			byte srcAlpha = (byte)((caption>>8) & 0xFF);
			byte srcGray = (byte)((caption) & 0xFF);
			double srcWeight, dstWeight;
			for (int i = 0; i < currentMessage; ++i)
				if (colorSet[generatorCount+i] != 0)
					if (srcAlpha != 0)
					{
						dstGray = currentWindow[managerLength+i];
						srcWeight = colorSet[generatorCount+i]*srcAlpha/255.0/255.0;
						dstWeight = 1-srcWeight;
						dstGray = (byte)(dstGray*dstWeight+srcGray*srcWeight);
						currentWindow[managerLength+i] = dstGray;
					}
		}
		/// <summary>
		/// Gray,alpha pairs at offset+2*i use the same alpha accumulation as the RGBA overloads.
		/// </summary>
		internal override void ResolvePage(byte[] currentWindow, int managerLength, int currentMessage, byte[] caption, int colorSet, byte[] generatorCount, int keywords)
		{
			byte dstAlpha, dstGray, srcAlpha, srcGray;
			double srcWeight, dstWeight, outAlpha;
			for (int i = 0; i < currentMessage; ++i)
				if (generatorCount[keywords+i] != 0)
				{
					srcAlpha = caption[colorSet+2*i+1];
					if (srcAlpha != 0)
					{
						srcGray = caption[colorSet+2*i];
						dstGray = currentWindow[managerLength+2*i];
						dstAlpha = currentWindow[managerLength+2*i+1];
						srcWeight = generatorCount[keywords+i]*srcAlpha/255.0/255.0;
						if (dstAlpha != 255)
						{
							outAlpha = dstAlpha/255.0;
							outAlpha = outAlpha+srcWeight-outAlpha*srcWeight;
							dstAlpha = (byte)(outAlpha*255.0);
							srcWeight /= outAlpha;
						}
						dstWeight = 1-srcWeight;
						dstGray = (byte)(dstGray*dstWeight+srcGray*srcWeight);
						currentWindow[managerLength+2*i] = dstGray;
						currentWindow[managerLength+2*i+1] = dstAlpha;
					}
				}
		}
		/// <summary>
		/// Solid gray,alpha: gray comes from caption's low byte and alpha from the next. A
		/// destination alpha below 255 rises toward the union, as in the per-pixel overload.
		/// </summary>
		internal override void ResolvePage(byte[] currentWindow, int managerLength, int currentMessage, int caption, byte[] colorSet, int generatorCount)
		{
			byte dstAlpha, dstGray;
			byte srcAlpha = (byte)((caption>>8) & 0xFF);
			byte srcGray = (byte)((caption) & 0xFF);
			double srcWeight, dstWeight, outAlpha;
			for (int i = 0; i < currentMessage; ++i)
				if (colorSet[generatorCount+i] != 0)
					if (srcAlpha != 0)
					{
						dstGray = currentWindow[managerLength+2*i];
						dstAlpha = currentWindow[managerLength+2*i+1];
						srcWeight = colorSet[generatorCount+i]*srcAlpha/255.0/255.0;
						if (dstAlpha != 255)
						{
							outAlpha = dstAlpha/255.0;
							outAlpha = outAlpha+srcWeight-outAlpha*srcWeight;
							dstAlpha = (byte)(outAlpha*255.0);
							srcWeight /= outAlpha;
						}
						dstWeight = 1-srcWeight;
						dstGray = (byte)(dstGray*dstWeight+srcGray*srcWeight);
						currentWindow[managerLength+2*i] = dstGray;
						currentWindow[managerLength+2*i+1] = dstAlpha;
					}
		}
		/// <summary>
		/// The destination is R,G,B at 3 bytes per pixel and the source is R,G,B,A at 4, so only
		/// colour is mixed, with w = coverage*alpha/65025.
		/// </summary>
		internal override void ViewConnection(byte[] currentWindow, int managerLength, int currentMessage, byte[] caption, int colorSet, byte[] generatorCount, int keywords)
		{
			byte dstRed, dstGreen, dstBlue, srcAlpha, srcRed, srcGreen, srcBlue;
			double srcWeight, dstWeight;
			for (int i = 0; i < currentMessage; ++i)
				if (generatorCount[keywords+i] != 0)
				{
					srcAlpha = caption[colorSet+4*i+3];
					if (srcAlpha != 0)
					{
						srcRed = caption[colorSet+4*i];
						srcGreen = caption[colorSet+4*i+1];
						srcBlue = caption[colorSet+4*i+2];
						dstRed = currentWindow[managerLength+3*i];
						dstGreen = currentWindow[managerLength+3*i+1];
						dstBlue = currentWindow[managerLength+3*i+2];
						srcWeight = generatorCount[keywords+i]*srcAlpha/255.0/255.0;
						dstWeight = 1-srcWeight;
						dstBlue = (byte)(dstBlue*dstWeight+srcBlue*srcWeight);
						dstGreen = (byte)(dstGreen*dstWeight+srcGreen*srcWeight);
						dstRed = (byte)(dstRed*dstWeight+srcRed*srcWeight);
						currentWindow[managerLength+3*i] = dstRed;
						currentWindow[managerLength+3*i+1] = dstGreen;
						currentWindow[managerLength+3*i+2] = dstBlue;
					}
				}
		}
		/// <summary>
		/// caption's top byte is alpha, and when it is zero every pixel is skipped. Unlike the
		/// base's empty body, this overload writes the mixed colour into each covered pixel.
		/// </summary>
		internal override void ViewConnection(byte[] currentWindow, int managerLength, int currentMessage, int caption, byte[] colorSet, int generatorCount)
		{
			byte dstRed, dstGreen, dstBlue;
			byte srcAlpha = (byte)((caption>>24) & 0xFF);
			byte srcRed = (byte)((caption>>16) & 0xFF);
			byte srcGreen = (byte)((caption>>8) & 0xFF);
			byte srcBlue = (byte)((caption) & 0xFF);
			double srcWeight, dstWeight;
			for (int i = 0; i < currentMessage; ++i)
				if (colorSet[generatorCount+i] != 0)
					if (srcAlpha != 0)
					{
						dstRed = currentWindow[managerLength+3*i];
						dstGreen = currentWindow[managerLength+3*i+1];
						dstBlue = currentWindow[managerLength+3*i+2];
						srcWeight = colorSet[generatorCount+i]*srcAlpha/255.0/255.0;
						dstWeight = 1-srcWeight;
						dstBlue = (byte)(dstBlue*dstWeight+srcBlue*srcWeight);
						dstGreen = (byte)(dstGreen*dstWeight+srcGreen*srcWeight);
						dstRed = (byte)(dstRed*dstWeight+srcRed*srcWeight);
						currentWindow[managerLength+3*i] = dstRed;
						currentWindow[managerLength+3*i+1] = dstGreen;
						currentWindow[managerLength+3*i+2] = dstBlue;
					}
		}
	}
	
}
