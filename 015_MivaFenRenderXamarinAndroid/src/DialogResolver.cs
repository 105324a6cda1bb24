/*
 * Composites source pixels into a destination buffer in place, one pixel at a time, for five
 * layouts: packed 32-bit ints with alpha in the top byte, 4-byte R,G,B,A, 3-byte R,G,B, 1-byte
 * gray and 2-byte gray,alpha. Each overload pair takes either a per-pixel source array with its
 * own offset or one packed colour used for every pixel, plus a coverage byte per pixel that scales
 * the source alpha. Colour channels use a piecewise integer formula: when src*da + dst*sa stays
 * within sa*da the result is the sum of the complement-weighted channels, otherwise an excess term
 * divided by the source channel is added. Alpha combines as sa + da - sa*da/256, rounded up.
 * Layouts without a destination alpha treat the destination as fully opaque, with da fixed at 255.
 */
namespace MivaFen.Render.Xamarin.Android
{
	/// <summary>
	/// Overrides all ten virtual methods of DriveOptions, so none of the base NotSupportedException
	/// bodies run through an instance of this class.
	/// </summary>
	internal class DialogResolver: DriveOptions
	{
		public DialogResolver()
		{
		}
		/// <summary>
		/// currentWindow from managerLength is the destination, caption from colorSet the source,
		/// generatorCount from keywords the coverage, and currentMessage the pixel count. Each int
		/// holds alpha in bits 24 to 31, then red, green and blue. Pixels with zero coverage, or
		/// whose scaled alpha is zero, are left unchanged.
		/// </summary>
		internal override void RemoveDevice(int[] currentWindow, int managerLength, int currentMessage, int[] caption, int colorSet, byte[] generatorCount, int keywords)
		{
			byte dstAlpha, dstRed, dstGreen, dstBlue, srcAlpha, srcRed, srcGreen, srcBlue;
			// Pixel i reads index colorSet+i, keywords+i and managerLength+i, so each array must
			// hold currentMessage entries past its offset or the indexing throws
			// IndexOutOfRangeException; a count of zero or less writes nothing.
			for (int i = 0; i < currentMessage; ++i)
				if (generatorCount[keywords+i] != 0)
				{
					// The & 0xFF after each shift drops the sign bits that an arithmetic right
					// shift of a negative int carries in, which happens whenever alpha is 128 or
					// more.
					srcAlpha = (byte)((caption[colorSet+i]>>24) & 0xFF);
					srcRed = (byte)((caption[colorSet+i]>>16) & 0xFF);
					srcGreen = (byte)((caption[colorSet+i]>>8) & 0xFF);
					srcBlue = (byte)(caption[colorSet+i] & 0xFF);
					// Coverage 255 leaves alpha as read. Below that, alpha becomes
					// (alpha*coverage+255)>>8; for example 200 and 128 give 25855>>8 = 100. The
					// +255 keeps any nonzero pair at 1 or more, since 1*1+255 = 256 and 256>>8 =
					// 1.
					if (generatorCount[keywords+i] < 255)
						srcAlpha = (byte)((srcAlpha*generatorCount[keywords+i]+255)>>8);
					// A source whose alpha is zero after scaling would leave the pixel as it is,
					// so the destination is not even read.
					if (srcAlpha != 0)
					{
						dstAlpha = (byte)((currentWindow[managerLength+i]>>24) & 0xFF);
						dstRed = (byte)((currentWindow[managerLength+i]>>16) & 0xFF);
						dstGreen = (byte)((currentWindow[managerLength+i]>>8) & 0xFF);
						dstBlue = (byte)(currentWindow[managerLength+i] & 0xFF);
						// oAlpha is 255-da and dAlpha is 255-sa. They weight the source and
						// destination channels in the complement sum of both branches below.
						byte oAlpha = (byte)(255-dstAlpha);
						byte dAlpha = (byte)(255-srcAlpha);
						// The names do not follow the channels: dGreen holds dstRed*srcAlpha,
						// oGreen srcRed*dstAlpha, and the blue and red names pair the same way.
						// bAlpha = sa*da is the threshold each channel's sum is tested against.
						// Each product is at most 65025, so the sums fit an int.
						int dGreen = dstRed*srcAlpha;
						int dBlue = dstGreen*srcAlpha;
						int dRed = dstBlue*srcAlpha;
						int oGreen = srcRed*dstAlpha;
						int oBlue = srcGreen*dstAlpha;
						int oRed = srcBlue*dstAlpha;
						int bAlpha = srcAlpha*dstAlpha;
						// When src is zero, or src*da + dst*sa is no more than sa*da, only the two
						// complement terms are summed. Otherwise the excess over sa*da, scaled by
						// sa/src, is added. The division runs only on that branch, which a src of
						// zero never takes, so src is never zero when divided.
						dstRed = (byte)((srcRed == 0 || oGreen+dGreen <= bAlpha ? srcRed*oAlpha+dstRed*dAlpha : System.Math.Min(srcAlpha*(oGreen+dGreen-bAlpha)/srcRed+srcRed*oAlpha+dstRed*dAlpha+255, 0xffff)) >> 8);
						// Green and blue repeat the red expression with their own products and the
						// same sa*da threshold. System.Math.Min holds the high branch at 0xffff,
						// so the >>8 result still fits the byte cast.
						dstGreen = (byte)((srcGreen == 0 || oBlue+dBlue <= bAlpha ? srcGreen*oAlpha+dstGreen*dAlpha : System.Math.Min(srcAlpha*(oBlue+dBlue-bAlpha)/srcGreen+srcGreen*oAlpha+dstGreen*dAlpha+255, 0xffff)) >> 8);
						dstBlue = (byte)((srcBlue == 0 || oRed+dRed <= bAlpha ? srcBlue*oAlpha+dstBlue*dAlpha : System.Math.Min(srcAlpha*(oRed+dRed-bAlpha)/srcBlue+srcBlue*oAlpha+dstBlue*dAlpha+255, 0xffff)) >> 8);
						// The alpha union works out as, for example, 128 and 128 giving
						// 128+128-((16384+255)>>8) = 192. A source alpha of 255 over a destination
						// alpha of 100 gives 255+100-100 = 255.
						dstAlpha = (byte)(srcAlpha+dstAlpha-((srcAlpha*dstAlpha+255) >> 8));
						// dstAlpha<<24 yields a negative int when alpha is 128 or more, which is
						// the same bit layout the method reads from its inputs.
						currentWindow[managerLength+i] = (dstAlpha << 24) + (dstRed << 16) + (dstGreen << 8) + dstBlue;
					}
				}
		}
		/// <summary>
		/// Same blend as the per-pixel packed overload, but caption is one packed colour for every
		/// pixel and colorSet from generatorCount is the coverage. The colour bytes are unpacked
		/// once before the loop.
		/// </summary>
		internal override void RemoveDevice(int[] currentWindow, int managerLength, int currentMessage, int caption, byte[] colorSet, int generatorCount)
		{
			byte dstAlpha, dstRed, dstGreen, dstBlue, srcAlpha;
			byte srcRed = (byte)((caption>>16) & 0xFF);
			byte srcGreen = (byte)((caption>>8) & 0xFF);
			byte srcBlue = (byte)((caption) & 0xFF);
			for (int i = 0; i < currentMessage; ++i)
				if (colorSet[generatorCount+i] != 0)
				{
					// srcAlpha is reloaded from caption on every pixel because the coverage
					// scaling below overwrites it. Reading it once outside the loop would carry
					// one pixel's scaled alpha into the next.
					srcAlpha = (byte)((caption>>24) & 0xFF);
					if (colorSet[generatorCount+i] < 255)
						srcAlpha = (byte)((srcAlpha*colorSet[generatorCount+i]+255)>>8);
					if (srcAlpha != 0)
					{
						dstAlpha = (byte)((currentWindow[managerLength+i]>>24) & 0xFF);
						dstRed = (byte)((currentWindow[managerLength+i]>>16) & 0xFF);
						dstGreen = (byte)((currentWindow[managerLength+i]>>8) & 0xFF);
						dstBlue = (byte)(currentWindow[managerLength+i] & 0xFF);
						byte oAlpha = (byte)(255-dstAlpha);
						byte dAlpha = (byte)(255-srcAlpha);
						int dGreen = dstRed*srcAlpha;
						int dBlue = dstGreen*srcAlpha;
						int dRed = dstBlue*srcAlpha;
						int oGreen = srcRed*dstAlpha;
						int oBlue = srcGreen*dstAlpha;
						int oRed = srcBlue*dstAlpha;
						int bAlpha = srcAlpha*dstAlpha;
						// Same branches as the per-pixel overload. A zero channel or a sum within
						// sa*da takes the complement sum, so the division by the source channel
						// only runs when that channel is nonzero.
						dstRed = (byte)((srcRed == 0 || oGreen+dGreen <= bAlpha ? srcRed*oAlpha+dstRed*dAlpha : System.Math.Min(srcAlpha*(oGreen+dGreen-bAlpha)/srcRed+srcRed*oAlpha+dstRed*dAlpha+255, 0xffff)) >> 8);
						dstGreen = (byte)((srcGreen == 0 || oBlue+dBlue <= bAlpha ? srcGreen*oAlpha+dstGreen*dAlpha : System.Math.Min(srcAlpha*(oBlue+dBlue-bAlpha)/srcGreen+srcGreen*oAlpha+dstGreen*dAlpha+255, 0xffff)) >> 8);
						dstBlue = (byte)((srcBlue == 0 || oRed+dRed <= bAlpha ? srcBlue*oAlpha+dstBlue*dAlpha : System.Math.Min(srcAlpha*(oRed+dRed-bAlpha)/srcBlue+srcBlue*oAlpha+dstBlue*dAlpha+255, 0xffff)) >> 8);
						dstAlpha = (byte)(srcAlpha+dstAlpha-((srcAlpha*dstAlpha+255) >> 8));
						currentWindow[managerLength+i] = (dstAlpha << 24) + (dstRed << 16) + (dstGreen << 8) + dstBlue;
					}
				}
		}
		/// <summary>
		/// Both source and destination hold 4 bytes per pixel in R,G,B,A order, so pixel i starts
		/// at offset+4*i. Coverage stays one byte per pixel at keywords+i.
		/// </summary>
		internal override void RemoveDevice(byte[] currentWindow, int managerLength, int currentMessage, byte[] caption, int colorSet, byte[] generatorCount, int keywords)
		{
			byte dstAlpha, dstRed, dstGreen, dstBlue, srcAlpha, srcRed, srcGreen, srcBlue;
			for (int i = 0; i < currentMessage; ++i)
				if (generatorCount[keywords+i] != 0)
				{
					srcRed = caption[colorSet+4*i];
					srcGreen = caption[colorSet+4*i+1];
					srcBlue = caption[colorSet+4*i+2];
					srcAlpha = caption[colorSet+4*i+3];
					if (generatorCount[keywords+i] < 255)
						srcAlpha = (byte)((srcAlpha*generatorCount[keywords+i]+255)>>8);
					if (srcAlpha != 0)
					{
						dstRed = currentWindow[managerLength+4*i];
						dstGreen = currentWindow[managerLength+4*i+1];
						dstBlue = currentWindow[managerLength+4*i+2];
						dstAlpha = currentWindow[managerLength+4*i+3];
						byte oAlpha = (byte)(255-dstAlpha);
						byte dAlpha = (byte)(255-srcAlpha);
						int dGreen = dstRed*srcAlpha;
						int dBlue = dstGreen*srcAlpha;
						int dRed = dstBlue*srcAlpha;
						int oGreen = srcRed*dstAlpha;
						int oBlue = srcGreen*dstAlpha;
						int oRed = srcBlue*dstAlpha;
						int bAlpha = srcAlpha*dstAlpha;
						// The channel and alpha arithmetic matches the packed-int overloads; only
						// the storage differs.
						dstRed = (byte)((srcRed == 0 || oGreen+dGreen <= bAlpha ? srcRed*oAlpha+dstRed*dAlpha : System.Math.Min(srcAlpha*(oGreen+dGreen-bAlpha)/srcRed+srcRed*oAlpha+dstRed*dAlpha+255, 0xffff)) >> 8);
						dstGreen = (byte)((srcGreen == 0 || oBlue+dBlue <= bAlpha ? srcGreen*oAlpha+dstGreen*dAlpha : System.Math.Min(srcAlpha*(oBlue+dBlue-bAlpha)/srcGreen+srcGreen*oAlpha+dstGreen*dAlpha+255, 0xffff)) >> 8);
						dstBlue = (byte)((srcBlue == 0 || oRed+dRed <= bAlpha ? srcBlue*oAlpha+dstBlue*dAlpha : System.Math.Min(srcAlpha*(oRed+dRed-bAlpha)/srcBlue+srcBlue*oAlpha+dstBlue*dAlpha+255, 0xffff)) >> 8);
						dstAlpha = (byte)(srcAlpha+dstAlpha-((srcAlpha*dstAlpha+255) >> 8));
						// The bytes are written back in the same R,G,B,A order they were read.
						currentWindow[managerLength+4*i] = dstRed;
						currentWindow[managerLength+4*i+1] = dstGreen;
						currentWindow[managerLength+4*i+2] = dstBlue;
						currentWindow[managerLength+4*i+3] = dstAlpha;
					}
				}
		}
		/// <summary>
		/// caption is unpacked from high to low byte as alpha, red, green and blue. The destination
		/// stays in R,G,B,A byte order at managerLength+4*i.
		/// </summary>
		internal override void RemoveDevice(byte[] currentWindow, int managerLength, int currentMessage, int caption, byte[] colorSet, int generatorCount)
		{
			byte dstAlpha, dstRed, dstGreen, dstBlue, srcAlpha;
			byte srcRed = (byte)((caption>>16) & 0xFF);
			byte srcGreen = (byte)((caption>>8) & 0xFF);
			byte srcBlue = (byte)((caption) & 0xFF);
			for (int i = 0; i < currentMessage; ++i)
				if (colorSet[generatorCount+i] != 0)
				{
					// Reset on each pixel for the same reason as in the packed solid overload,
					// since coverage scaling overwrites srcAlpha.
					srcAlpha = (byte)((caption>>24) & 0xFF);
					if (colorSet[generatorCount+i] < 255)
						srcAlpha = (byte)((srcAlpha*colorSet[generatorCount+i]+255)>>8);
					if (srcAlpha != 0)
					{
						dstRed = currentWindow[managerLength+4*i];
						dstGreen = currentWindow[managerLength+4*i+1];
						dstBlue = currentWindow[managerLength+4*i+2];
						dstAlpha = currentWindow[managerLength+4*i+3];
						byte oAlpha = (byte)(255-dstAlpha);
						byte dAlpha = (byte)(255-srcAlpha);
						int dGreen = dstRed*srcAlpha;
						int dBlue = dstGreen*srcAlpha;
						int dRed = dstBlue*srcAlpha;
						int oGreen = srcRed*dstAlpha;
						int oBlue = srcGreen*dstAlpha;
						int oRed = srcBlue*dstAlpha;
						int bAlpha = srcAlpha*dstAlpha;
						dstRed = (byte)((srcRed == 0 || oGreen+dGreen <= bAlpha ? srcRed*oAlpha+dstRed*dAlpha : System.Math.Min(srcAlpha*(oGreen+dGreen-bAlpha)/srcRed+srcRed*oAlpha+dstRed*dAlpha+255, 0xffff)) >> 8);
						dstGreen = (byte)((srcGreen == 0 || oBlue+dBlue <= bAlpha ? srcGreen*oAlpha+dstGreen*dAlpha : System.Math.Min(srcAlpha*(oBlue+dBlue-bAlpha)/srcGreen+srcGreen*oAlpha+dstGreen*dAlpha+255, 0xffff)) >> 8);
						dstBlue = (byte)((srcBlue == 0 || oRed+dRed <= bAlpha ? srcBlue*oAlpha+dstBlue*dAlpha : System.Math.Min(srcAlpha*(oRed+dRed-bAlpha)/srcBlue+srcBlue*oAlpha+dstBlue*dAlpha+255, 0xffff)) >> 8);
						dstAlpha = (byte)(srcAlpha+dstAlpha-((srcAlpha*dstAlpha+255) >> 8));
						currentWindow[managerLength+4*i] = dstRed;
						currentWindow[managerLength+4*i+1] = dstGreen;
						currentWindow[managerLength+4*i+2] = dstBlue;
						currentWindow[managerLength+4*i+3] = dstAlpha;
					}
				}
		}
		/// <summary>
		/// The destination is 3 bytes per pixel (R,G,B) with no alpha, and the source is 4 bytes
		/// R,G,B,A. The destination is taken as fully opaque, so the constant oAlpha stands in for
		/// da = 255.
		/// </summary>
		internal override void ViewConnection(byte[] currentWindow, int managerLength, int currentMessage, byte[] caption, int colorSet, byte[] generatorCount, int keywords)
		{
			const byte oAlpha = 255;
			byte dstRed, dstGreen, dstBlue, srcAlpha, srcRed, srcGreen, srcBlue;
			for (int i = 0; i < currentMessage; ++i)
				if (generatorCount[keywords+i] != 0)
				{
					srcRed = caption[colorSet+4*i];
					srcGreen = caption[colorSet+4*i+1];
					srcBlue = caption[colorSet+4*i+2];
					srcAlpha = caption[colorSet+4*i+3];
					if (generatorCount[keywords+i] < 255)
						srcAlpha = (byte)((srcAlpha*generatorCount[keywords+i]+255)>>8);
					if (srcAlpha != 0)
					{
						dstRed = currentWindow[managerLength+3*i];
						dstGreen = currentWindow[managerLength+3*i+1];
						dstBlue = currentWindow[managerLength+3*i+2];
						// With da fixed at 255, oAlpha1 is 0, so the source term src*oAlpha1 drops
						// out of every channel.
						byte oAlpha1 = (byte)(255-oAlpha);
						byte dAlpha = (byte)(255-srcAlpha);
						int dGreen = dstRed*srcAlpha;
						int dBlue = dstGreen*srcAlpha;
						int dRed = dstBlue*srcAlpha;
						int oGreen = srcRed*oAlpha;
						int oBlue = srcGreen*oAlpha;
						int oRed = srcBlue*oAlpha;
						int bAlpha = srcAlpha*oAlpha;
						// No zero guard or Min is needed here. With da = 255, a zero source
						// channel makes the sum dst*sa, which is at most 255*sa, so the first
						// branch runs and nothing is divided by zero. On the other branch the
						// quotient is at most sa*255, so the total is at most 255*sa +
						// dst*(255-sa) + 255 = 65280 at most, which shifts down to 255 at most.
						dstRed = (byte)((oGreen+dGreen <= bAlpha ? srcRed*oAlpha1+dstRed*dAlpha : srcAlpha*(oGreen+dGreen-bAlpha)/srcRed+srcRed*oAlpha1+dstRed*dAlpha+255) >> 8);
						dstGreen = (byte)((oBlue+dBlue <= bAlpha ? srcGreen*oAlpha1+dstGreen*dAlpha : srcAlpha*(oBlue+dBlue-bAlpha)/srcGreen+srcGreen*oAlpha1+dstGreen*dAlpha+255) >> 8);
						dstBlue = (byte)((oRed+dRed <= bAlpha ? srcBlue*oAlpha1+dstBlue*dAlpha : srcAlpha*(oRed+dRed-bAlpha)/srcBlue+srcBlue*oAlpha1+dstBlue*dAlpha+255) >> 8);
						// Only the three colour bytes are stored; no alpha is kept for this
						// layout.
						currentWindow[managerLength+3*i] = dstRed;
						currentWindow[managerLength+3*i+1] = dstGreen;
						currentWindow[managerLength+3*i+2] = dstBlue;
					}
				}
		}
		/// <summary>
		/// caption gives alpha, red, green and blue from high to low byte. Unlike the other solid
		/// overloads in this class, coverage below 255 scales the colour channels as well as alpha.
		/// </summary>
		internal override void ViewConnection(byte[] currentWindow, int managerLength, int currentMessage, int caption, byte[] colorSet, int generatorCount)
		{
			const byte oAlpha = 255;
			byte dstRed, dstGreen, dstBlue, srcAlpha, srcRed, srcGreen, srcBlue;
			byte colorRed = (byte)((caption>>16) & 0xFF);
			byte colorGreen = (byte)((caption>>8) & 0xFF);
			byte colorBlue = (byte)((caption) & 0xFF);
			for (int i = 0; i < currentMessage; ++i)
				if (colorSet[generatorCount+i] != 0)
				{
					srcAlpha = (byte)((caption>>24) & 0xFF);
					srcRed = colorRed;
					srcGreen = colorGreen;
					srcBlue = colorBlue;
					if (colorSet[generatorCount+i] < 255)
					{
						// Each value scales by (v*coverage+255)>>8; for example red 200 at
						// coverage 128 becomes 100. A channel that is zero still takes the first
						// branch below, as in the per-pixel RGB overload.
						srcRed = (byte)((srcRed*colorSet[generatorCount+i]+255)>>8);
						srcGreen = (byte)((srcGreen*colorSet[generatorCount+i]+255)>>8);
						srcBlue = (byte)((srcBlue*colorSet[generatorCount+i]+255)>>8);
						srcAlpha = (byte)((srcAlpha*colorSet[generatorCount+i]+255)>>8);
					}
					if (srcAlpha != 0)
					{
						dstRed = currentWindow[managerLength+3*i];
						dstGreen = currentWindow[managerLength+3*i+1];
						dstBlue = currentWindow[managerLength+3*i+2];
						byte oAlpha1 = (byte)(255-oAlpha);
						byte dAlpha = (byte)(255-srcAlpha);
						int dGreen = dstRed*srcAlpha;
						int dBlue = dstGreen*srcAlpha;
						int dRed = dstBlue*srcAlpha;
						int oGreen = srcRed*oAlpha;
						int oBlue = srcGreen*oAlpha;
						int oRed = srcBlue*oAlpha;
						int bAlpha = srcAlpha*oAlpha;
						dstRed = (byte)((oGreen+dGreen <= bAlpha ? srcRed*oAlpha1+dstRed*dAlpha : srcAlpha*(oGreen+dGreen-bAlpha)/srcRed+srcRed*oAlpha1+dstRed*dAlpha+255) >> 8);
						dstGreen = (byte)((oBlue+dBlue <= bAlpha ? srcGreen*oAlpha1+dstGreen*dAlpha : srcAlpha*(oBlue+dBlue-bAlpha)/srcGreen+srcGreen*oAlpha1+dstGreen*dAlpha+255) >> 8);
						dstBlue = (byte)((oRed+dRed <= bAlpha ? srcBlue*oAlpha1+dstBlue*dAlpha : srcAlpha*(oRed+dRed-bAlpha)/srcBlue+srcBlue*oAlpha1+dstBlue*dAlpha+255) >> 8);
						currentWindow[managerLength+3*i] = dstRed;
						currentWindow[managerLength+3*i+1] = dstGreen;
						currentWindow[managerLength+3*i+2] = dstBlue;
					}
				}
		}
		/// <summary>
		/// The destination is one gray byte per pixel, and the source is 2 bytes per pixel with
		/// gray then alpha. The destination is treated as opaque, as in the RGB overloads.
		/// </summary>
		internal override void SelectSymbol(byte[] currentWindow, int managerLength, int currentMessage, byte[] caption, int colorSet, byte[] generatorCount, int keywords)
		{
			const byte oAlpha = 255;
			byte dstGray, srcAlpha, srcGray;
			for (int i = 0; i < currentMessage; ++i)
				if (generatorCount[keywords+i] != 0)
				{
					srcGray = caption[colorSet+2*i];
					srcAlpha = caption[colorSet+2*i+1];
					if (generatorCount[keywords+i] < 255)
						srcAlpha = (byte)((srcAlpha*generatorCount[keywords+i]+255)>>8);
					if (srcAlpha != 0)
					{
						dstGray = currentWindow[managerLength+i];
						byte oAlpha1 = (byte)(255-oAlpha);
						byte dAlpha = (byte)(255-srcAlpha);
						int dGray = dstGray*srcAlpha;
						int oGray = srcGray*oAlpha;
						int bAlpha = srcAlpha*oAlpha;
						// The single-channel form of the opaque-destination formula. For example,
						// gray 0 at alpha 255 gives a sum of dst*255, at most 65025, so the first
						// branch runs and yields 0 + dst*0 = 0.
						dstGray = (byte)((oGray+dGray <= bAlpha ? srcGray*oAlpha1+dstGray*dAlpha : srcAlpha*(oGray+dGray-bAlpha)/srcGray+srcGray*oAlpha1+dstGray*dAlpha+255) >> 8);
						currentWindow[managerLength+i] = dstGray;
					}
				}
		}
		/// <summary>
		/// caption's low byte is the gray value and the next byte is its alpha; the upper two bytes
		/// are not read.
		/// </summary>
		internal override void SelectSymbol(byte[] currentWindow, int managerLength, int currentMessage, int caption, byte[] colorSet, int generatorCount)
		{
			const byte oAlpha = 255;
			byte dstGray, srcAlpha;
			byte colorAlpha = (byte)((caption>>8) & 0xFF);
			byte srcGray = (byte)((caption) & 0xFF);
			for (int i = 0; i < currentMessage; ++i)
				if (colorSet[generatorCount+i] != 0)
				{
					// Reloaded on each pixel because the coverage scaling overwrites srcAlpha.
					srcAlpha = colorAlpha;
					if (colorSet[generatorCount+i] < 255)
						srcAlpha = (byte)((srcAlpha*colorSet[generatorCount+i]+255)>>8);
					if (srcAlpha != 0)
					{
						dstGray = currentWindow[managerLength+i];
						byte oAlpha1 = (byte)(255-oAlpha);
						byte dAlpha = (byte)(255-srcAlpha);
						int dGray = dstGray*srcAlpha;
						int oGray = srcGray*oAlpha;
						int bAlpha = srcAlpha*oAlpha;
						dstGray = (byte)((oGray+dGray <= bAlpha ? srcGray*oAlpha1+dstGray*dAlpha : srcAlpha*(oGray+dGray-bAlpha)/srcGray+srcGray*oAlpha1+dstGray*dAlpha+255) >> 8);
						currentWindow[managerLength+i] = dstGray;
					}
				}
		}
		/// <summary>
		/// Source and destination are both gray,alpha byte pairs at offset+2*i. A real destination
		/// alpha takes part here, so the zero-channel guard, the Min cap and the alpha union
		/// return.
		/// </summary>
		internal override void ResolvePage(byte[] currentWindow, int managerLength, int currentMessage, byte[] caption, int colorSet, byte[] generatorCount, int keywords)
		{
			byte dstAlpha, dstGray, srcAlpha, srcGray;
			for (int i = 0; i < currentMessage; ++i)
				if (generatorCount[keywords+i] != 0)
				{
					srcGray = caption[colorSet+2*i];
					srcAlpha = caption[colorSet+2*i+1];
					if (generatorCount[keywords+i] < 255)
						srcAlpha = (byte)((srcAlpha*generatorCount[keywords+i]+255)>>8);
					if (srcAlpha != 0)
					{
						dstGray = currentWindow[managerLength+2*i];
						dstAlpha = currentWindow[managerLength+2*i+1];
						byte oAlpha = (byte)(255-dstAlpha);
						byte dAlpha = (byte)(255-srcAlpha);
						int dGray = dstGray*srcAlpha;
						int oGray = srcGray*dstAlpha;
						int bAlpha = srcAlpha*dstAlpha;
						dstGray = (byte)((srcGray == 0 || oGray+dGray <= bAlpha ? srcGray*oAlpha+dstGray*dAlpha : System.Math.Min(srcAlpha*(oGray+dGray-bAlpha)/srcGray+srcGray*oAlpha+dstGray*dAlpha+255, 0xffff)) >> 8);
						// Same alpha union as the RGBA overloads, for example 128 over 128 giving
						// 192.
						dstAlpha = (byte)(srcAlpha+dstAlpha-((srcAlpha*dstAlpha+255) >> 8));
						currentWindow[managerLength+2*i] = dstGray;
						currentWindow[managerLength+2*i+1] = dstAlpha;
					}
				}
		}
		/// <summary>
		/// caption's low byte is gray and the next byte is alpha; both are applied to every pixel,
		/// with coverage from colorSet at generatorCount+i.
		/// </summary>
		internal override void ResolvePage(byte[] currentWindow, int managerLength, int currentMessage, int caption, byte[] colorSet, int generatorCount)
		{
			byte dstAlpha, dstGray, srcAlpha;
			byte colorAlpha = (byte)((caption>>8) & 0xFF);
			byte srcGray = (byte)((caption) & 0xFF);
			for (int i = 0; i < currentMessage; ++i)
				if (colorSet[generatorCount+i] != 0)
				{
					srcAlpha = colorAlpha;
					if (colorSet[generatorCount+i] < 255)
						srcAlpha = (byte)((srcAlpha*colorSet[generatorCount+i]+255)>>8);
					if (srcAlpha != 0)
					{
						dstGray = currentWindow[managerLength+2*i];
						dstAlpha = currentWindow[managerLength+2*i+1];
						byte oAlpha = (byte)(255-dstAlpha);
						byte dAlpha = (byte)(255-srcAlpha);
						int dGray = dstGray*srcAlpha;
						int oGray = srcGray*dstAlpha;
						int bAlpha = srcAlpha*dstAlpha;
						// Same guarded, capped gray expression as the per-pixel gray,alpha
						// overload above.
						dstGray = (byte)((srcGray == 0 || oGray+dGray <= bAlpha ? srcGray*oAlpha+dstGray*dAlpha : System.Math.Min(srcAlpha*(oGray+dGray-bAlpha)/srcGray+srcGray*oAlpha+dstGray*dAlpha+255, 0xffff)) >> 8);
						dstAlpha = (byte)(srcAlpha+dstAlpha-((srcAlpha*dstAlpha+255) >> 8));
						currentWindow[managerLength+2*i] = dstGray;
						currentWindow[managerLength+2*i+1] = dstAlpha;
					}
				}
		}
	}
	
}
