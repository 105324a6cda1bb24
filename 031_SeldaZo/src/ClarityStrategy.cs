/*
 * Per-pixel compositing of a source onto a destination buffer, in place, for two blend formulas:
 * Toolbox multiplies source and destination, AssistantService applies overlay. Each method has one
 * overload that reads a source pixel from an array for every pixel and one that reuses a single
 * packed colour. Each also reads a per-pixel coverage mask. Methods differ only in the destination
 * layout: packed ARGB ints, RGBA bytes, opaque RGB bytes, one gray byte, or gray-plus-alpha byte
 * pairs. Every loop skips pixels whose mask byte is zero or whose masked source alpha rounds to
 * zero, leaving those destination pixels untouched.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace SeldaZo
{
	/// <summary>
	/// Multiply blend: colour = S*D + S*(255-Da) + D*(255-Sa), on premultiplied S and D, divided by
	/// about 256. Where the result carries alpha it is Sa + Da - Sa*Da/255, the usual source-over
	/// alpha.
	/// </summary>
	internal class Toolbox : PackageStream
	{
		#region Constructors and Destructor

		public Toolbox()
		{
		}

		#endregion // Constructors and Destructor

		#region Methods
	
		/// <summary>
		/// Packed-int overload. logPosition is the destination written in place from offset
		/// managerInitialized, firstWindow the source read from lockMap, generatorDisposed the mask
		/// read from nextPath, and pathHeader the pixel count. Each int holds alpha in bits 24-31,
		/// then red, green and blue.
		/// </summary>
		internal override void QuoteAction(int[] logPosition, int managerInitialized, int pathHeader, int[] firstWindow, int lockMap, 
			byte[] generatorDisposed, int nextPath)
		{
			byte alpha;
			byte red;
			byte green;
			byte blue;
			byte red2;
			byte green2;
			byte blue2;
			byte srcR;
			byte srcG;
			byte srcB;
			byte srcA;
			byte srcR2;
			byte srcG2;
			byte srcB2;

			for (int i = 0; i < pathHeader; i++)
			{
				// A zero mask byte means no coverage, so the destination pixel keeps its value.
				if (generatorDisposed [nextPath + i] == 0)
					continue;

				srcA = (byte)((firstWindow [lockMap + i] >> 24) & 0xff);
				srcR = (byte)((firstWindow [lockMap + i] >> 16) & 0xff);
				srcG = (byte)((firstWindow [lockMap + i] >> 8) & 0xff);
				srcB = (byte)((firstWindow [lockMap + i]) & 0xff);

				// A partial mask scales only the source alpha, using (x*m + 255) >> 8 as a rounded
				// x*m/255. Example: srcA 200 with mask 128 gives (25600 + 255) >> 8 = 100. A mask
				// of 255 skips the step and keeps srcA unchanged.
				if (generatorDisposed [nextPath + i] < 0xff)
				{
					srcA = (byte)((srcA * generatorDisposed [nextPath + i] + 0xff) >> 8);
				}

				// Masking can round a small alpha down to zero. Such a pixel would contribute
				// nothing, so it is skipped before any destination read.
				if (srcA == 0)
					continue;
				
				// Premultiplies the source by its masked alpha. Example: red 255 at alpha 128
				// gives (32640 + 255) >> 8 = 128. The unscaled srcR/srcG/srcB are kept for the
				// transparent-destination branch below.
				srcR2 = (byte)((srcR * srcA + 0xff) >> 8);
				srcG2 = (byte)((srcG * srcA + 0xff) >> 8);
				srcB2 = (byte)((srcB * srcA + 0xff) >> 8);

				alpha = (byte)((logPosition [managerInitialized + i] >> 24) & 0xff);
				red = (byte)((logPosition [managerInitialized + i] >> 16) & 0xff);
				green = (byte)((logPosition [managerInitialized + i] >> 8) & 0xff);
				blue = (byte)((logPosition [managerInitialized + i]) & 0xff);

				// A transparent destination has nothing to multiply against. The else branch
				// copies the unpremultiplied source colour and its masked alpha straight in.
				if (alpha != 0)
				{
					red2 = (byte)((red * alpha + 0xff) >> 8);
					green2 = (byte)((green * alpha + 0xff) >> 8);
					blue2 = (byte)((blue * alpha + 0xff) >> 8);

					// sia is the source's transparency and dia the destination's. They weight the
					// terms where only one side is present.
					byte sia = (byte)(0xff - srcA);
					byte dia = (byte)(0xff - alpha);

					// Example with both pixels opaque (sia = dia = 0): source red 128 and
					// destination red 100 give (128*100 + 255) >> 8 = 50. A source of 255 would
					// leave 100 unchanged.
					red =   (byte)((srcR2 * red2 + srcR2 * dia + red2 * sia + 0xff) >> 8);
					green = (byte)((srcG2 * green2 + srcG2 * dia + green2 * sia + 0xff) >> 8);
					blue =  (byte)((srcB2 * blue2 + srcB2 * dia + blue2 * sia + 0xff) >> 8);
					// Union of coverage. Example: 128 over 128 gives 128 + 128 - ((16384 + 255) >>
					// 8) = 128 + 128 - 64 = 192.
					alpha = (byte)((srcA + alpha - ((srcA * alpha + 0xff) >> 8)));
				}
				else
				{
					red = srcR;
					green = srcG;
					blue = srcB;
					alpha = srcA;
				}

				// Repacks the channels into the same ARGB bit layout the loop read from.
				logPosition [managerInitialized + i] = (alpha << 24) + (red << 16) + (green << 8) + blue;
			}
		}

		/// <summary>
		/// Single-colour overload. firstWindow is one packed ARGB colour applied to every pixel,
		/// lockMap is the mask array, and generatorDisposed its start offset. The colour channels
		/// never change, so they are unpacked once before the loop.
		/// </summary>
		internal override void QuoteAction(int[] logPosition, int managerInitialized, int pathHeader, int firstWindow, byte[] lockMap, 
			int generatorDisposed)
		{
			byte srcR;
			byte srcG;
			byte srcB;
			byte srcA;
			byte srcR2;
			byte srcG2;
			byte srcB2;
			byte alpha;
			byte red;
			byte green;
			byte blue;
			byte red2;
			byte green2;
			byte blue2;

			srcR = (byte)((firstWindow >> 16) & 0xff);
			srcG = (byte)((firstWindow >> 8) & 0xff);
			srcB = (byte)((firstWindow) & 0xff);

			for (int i = 0; i < pathHeader; i++)
			{
				if (lockMap [generatorDisposed + i] == 0)
					continue;

				// srcA is re-read for every pixel because the mask step below overwrites it with a
				// per-pixel value.
				srcA = (byte)((firstWindow >> 24) & 0xff);

				if (lockMap [generatorDisposed + i] < 0xff)
				{
					srcA = (byte)((srcA * lockMap [generatorDisposed + i] + 0xff) >> 8);
				}

				if (srcA == 0)
					continue;
				
				srcR2 = (byte)((srcR * srcA + 0xff) >> 8);
				srcG2 = (byte)((srcG * srcA + 0xff) >> 8);
				srcB2 = (byte)((srcB * srcA + 0xff) >> 8);

				alpha = (byte)((logPosition [managerInitialized + i] >> 24) & 0xff);
				red = (byte)((logPosition [managerInitialized + i] >> 16) & 0xff);
				green = (byte)((logPosition [managerInitialized + i] >> 8) & 0xff);
				blue = (byte)((logPosition [managerInitialized + i]) & 0xff);

				if (alpha != 0)
				{
					red2 = (byte)((red * alpha + 0xff) >> 8);
					green2 = (byte)((green * alpha + 0xff) >> 8);
					blue2 = (byte)((blue * alpha + 0xff) >> 8);

					byte sia = (byte)(0xff - srcA);
					byte dia = (byte)(0xff - alpha);

					red = (byte)((srcR2 * red2 + srcR2 * dia + red2 * sia + 0xff) >> 8);
					green = (byte)((srcG2 * green2 + srcG2 * dia + green2 * sia + 0xff) >> 8);
					blue = (byte)((srcB2 * blue2 + srcB2 * dia + blue2 * sia + 0xff) >> 8);
					alpha = (byte)((srcA + alpha - ((srcA * alpha + 0xff) >> 8)));
				}
				else
				{
					red = srcR;
					green = srcG;
					blue = srcB;
					alpha = srcA;
				}

				logPosition [managerInitialized + i] = (alpha << 24) + (red << 16) + (green << 8) + blue;
			}
		}

		/// <summary>
		/// Byte overload with four bytes per pixel. Both managerInitialized and lockMap are byte
		/// offsets, so pixel i starts at offset + 4*i, while the mask still advances one byte per
		/// pixel.
		/// </summary>
		internal override void QuoteAction(byte[] logPosition, int managerInitialized, int pathHeader, byte[] firstWindow, int lockMap, 
			byte[] generatorDisposed, int nextPath)
		{
			byte alpha;
			byte red;
			byte green;
			byte blue;
			byte red2;
			byte green2;
			byte blue2;
			byte srcR;
			byte srcG;
			byte srcB;
			byte srcA;
			byte srcR2;
			byte srcG2;
			byte srcB2;

			for (int i = 0; i < pathHeader; i++)
			{
				if (generatorDisposed [nextPath + i] == 0)
					continue;

				// Byte order within a pixel is red, green, blue, alpha, unlike the packed int
				// where alpha is the high byte.
				srcR = firstWindow [lockMap + 4 * i];
				srcG = firstWindow [lockMap + 4 * i + 1];
				srcB = firstWindow [lockMap + 4 * i + 2];
				srcA = firstWindow [lockMap + 4 * i + 3];

				if (generatorDisposed [nextPath + i] < 0xff)
				{
					srcA = (byte)((srcA * generatorDisposed [nextPath + i] + 0xff) >> 8);
				}

				if (srcA == 0)
					continue;
				
				srcR2 = (byte)((srcR * srcA + 0xff) >> 8);
				srcG2 = (byte)((srcG * srcA + 0xff) >> 8);
				srcB2 = (byte)((srcB * srcA + 0xff) >> 8);

				red = logPosition [managerInitialized + 4 * i];
				green = logPosition [managerInitialized + 4 * i + 1];
				blue = logPosition [managerInitialized + 4 * i + 2];
				alpha = logPosition [managerInitialized + 4 * i + 3];

				if (alpha != 0)
				{
					red2 = (byte)((red * alpha + 0xff) >> 8);
					green2 = (byte)((green * alpha + 0xff) >> 8);
					blue2 = (byte)((blue * alpha + 0xff) >> 8);

					byte sia = (byte)(0xff - srcA);
					byte dia = (byte)(0xff - alpha);

					red = (byte)((srcR2 * red2 + srcR2 * dia + red2 * sia + 0xff) >> 8);
					green = (byte)((srcG2 * green2 + srcG2 * dia + green2 * sia + 0xff) >> 8);
					blue = (byte)((srcB2 * blue2 + srcB2 * dia + blue2 * sia + 0xff) >> 8);
					alpha = (byte)((srcA + alpha - ((srcA * alpha + 0xff) >> 8)));
				}
				else
				{
					red = srcR;
					green = srcG;
					blue = srcB;
					alpha = srcA;
				}

				logPosition [managerInitialized + 4 * i] = red;
				logPosition [managerInitialized + 4 * i + 1] = green;
				logPosition [managerInitialized + 4 * i + 2] = blue;
				logPosition [managerInitialized + 4 * i + 3] = alpha;
			}
		}

		/// <summary>
		/// Single packed ARGB colour blended into an RGBA byte destination through a mask. The
		/// colour's channels are unpacked once before the loop, and its alpha is re-read for each
		/// pixel.
		/// </summary>
		internal override void QuoteAction(byte[] logPosition, int managerInitialized, int pathHeader, int firstWindow, byte[] lockMap, 
			int generatorDisposed)
		{
			byte srcR;
			byte srcG;
			byte srcB;
			byte srcA;
			byte srcR2;
			byte srcG2;
			byte srcB2;
			byte alpha;
			byte red;
			byte green;
			byte blue;
			byte red2;
			byte green2;
			byte blue2;

			srcR = (byte)((firstWindow >> 16) & 0xff);
			srcG = (byte)((firstWindow >> 8) & 0xff);
			srcB = (byte)((firstWindow) & 0xff);

			for (int i = 0; i < pathHeader; i++)
			{
				if (lockMap [generatorDisposed + i] == 0)
					continue;

				srcA = (byte)((firstWindow >> 24) & 0xff);

				if (lockMap [generatorDisposed + i] < 0xff)
				{
					srcA = (byte)((srcA * lockMap [generatorDisposed + i] + 0xff) >> 8);
				}

				if (srcA == 0)
					continue;
				
				srcR2 = (byte)((srcR * srcA + 0xff) >> 8);
				srcG2 = (byte)((srcG * srcA + 0xff) >> 8);
				srcB2 = (byte)((srcB * srcA + 0xff) >> 8);
				
				red = logPosition [managerInitialized + 4 * i];
				green = logPosition [managerInitialized + 4 * i + 1];
				blue = logPosition [managerInitialized + 4 * i + 2];
				alpha = logPosition [managerInitialized + 4 * i + 3];

				if (alpha != 0)
				{
					red2 = (byte)((red * alpha + 0xff) >> 8);
					green2 = (byte)((green * alpha + 0xff) >> 8);
					blue2 = (byte)((blue * alpha + 0xff) >> 8);

					byte sia = (byte)(0xff - srcA);
					byte dia = (byte)(0xff - alpha);

					red = (byte)((srcR2 * red2 + srcR2 * dia + red2 * sia + 0xff) >> 8);
					green = (byte)((srcG2 * green2 + srcG2 * dia + green2 * sia + 0xff) >> 8);
					blue = (byte)((srcB2 * blue2 + srcB2 * dia + blue2 * sia + 0xff) >> 8);
					alpha = (byte)((srcA + alpha - ((srcA * alpha + 0xff) >> 8)));
				}
				else
				{
					red = srcR;
					green = srcG;
					blue = srcB;
					alpha = srcA;
				}

				logPosition [managerInitialized + 4 * i] = red;
				logPosition [managerInitialized + 4 * i + 1] = green;
				logPosition [managerInitialized + 4 * i + 2] = blue;
				logPosition [managerInitialized + 4 * i + 3] = alpha;
			}
		}

		/// <summary>
		/// Destination with three bytes per pixel and no alpha channel. alpha is fixed at 255, so
		/// the destination counts as opaque and dia is always zero. The source keeps four RGBA
		/// bytes per pixel.
		/// </summary>
		internal override void CopyAddin(byte[] logPosition, int managerInitialized, int pathHeader, byte[] firstWindow, int lockMap, 
			byte[] generatorDisposed, int nextPath)
		{
			byte alpha = 0xff;

			byte red;
			byte green;
			byte blue;

			byte red2;
			byte green2;
			byte blue2;

			byte srcR;
			byte srcG;
			byte srcB;
			byte srcA;

			for (int i = 0; i < pathHeader; i++)
			{
				if (generatorDisposed [nextPath + i] == 0)
					continue;

				srcR = firstWindow [lockMap + 4 * i];
				srcG = firstWindow [lockMap + 4 * i + 1];
				srcB = firstWindow [lockMap + 4 * i + 2];
				srcA = firstWindow [lockMap + 4 * i + 3];

				if (generatorDisposed [nextPath + i] < 0xff)
				{
					srcA = (byte)((srcA * generatorDisposed [nextPath + i] + 0xff) >> 8);
				}

				if (srcA == 0)
					continue;
				
				// srcR/srcG/srcB are overwritten with their premultiplied values. Nothing later
				// needs the straight colour, because an opaque destination never takes a copy
				// branch.
				srcR = (byte)((srcR * srcA + 0xff) >> 8);
				srcG = (byte)((srcG * srcA + 0xff) >> 8);
				srcB = (byte)((srcB * srcA + 0xff) >> 8);

				red = logPosition [managerInitialized + 3 * i];
				green = logPosition [managerInitialized + 3 * i + 1];
				blue = logPosition [managerInitialized + 3 * i + 2];

				red2 = red;
				green2 = green;
				blue2 = blue;

				byte sia = (byte)(0xff - srcA);
				byte dia = (byte)(0xff - alpha);

				// With dia zero this reduces to about D*(S + 255 - Sa)/256. Example: destination
				// 100 under white at alpha 128 (premultiplied 128, sia 127) gives (12800 + 12700 +
				// 255) >> 8 = 100, so white leaves the destination unchanged.
				red = (byte)((srcR * red2 + srcR * dia + red2 * sia + 0xff) >> 8);
				green = (byte)((srcG * green2 + srcG * dia + green2 * sia + 0xff) >> 8);
				blue = (byte)((srcB * blue2 + srcB * dia + blue2 * sia + 0xff) >> 8);

				logPosition [managerInitialized + 3 * i] = red;
				logPosition [managerInitialized + 3 * i + 1] = green;
				logPosition [managerInitialized + 3 * i + 2] = blue;
			}
		}

		/// <summary>
		/// Single-colour form of the opaque RGB blend. All four channels are unpacked inside the
		/// loop, because the colour channels are premultiplied by the per-pixel masked alpha.
		/// </summary>
		internal override void CopyAddin(byte[] logPosition, int managerInitialized, int pathHeader, int firstWindow, byte[] lockMap, 
			int generatorDisposed)
		{
			byte alpha = 0xff;

			byte red;
			byte green;
			byte blue;

			byte red2;
			byte green2;
			byte blue2;

			byte srcR;
			byte srcG;
			byte srcB;
			byte srcA;

			for (int i = 0; i < pathHeader; i++)
			{
				if (lockMap [generatorDisposed + i] == 0)
					continue;

				srcA = (byte)((firstWindow >> 24) & 0xff);
				srcR = (byte)((firstWindow >> 16) & 0xff);
				srcG = (byte)((firstWindow >> 8) & 0xff);
				srcB = (byte)((firstWindow) & 0xff);

				if (lockMap [generatorDisposed + i] < 0xff)
				{
					srcA = (byte)((srcA * lockMap [generatorDisposed + i] + 0xff) >> 8);
				}

				if (srcA == 0)
					continue;
				
				srcR = (byte)((srcR * srcA + 0xff) >> 8);
				srcG = (byte)((srcG * srcA + 0xff) >> 8);
				srcB = (byte)((srcB * srcA + 0xff) >> 8);

				red = logPosition [managerInitialized + 3 * i];
				green = logPosition [managerInitialized + 3 * i + 1];
				blue = logPosition [managerInitialized + 3 * i + 2];

				red2 = red;
				green2 = green;
				blue2 = blue;

				byte sia = (byte)(0xff - srcA);
				byte dia = (byte)(0xff - alpha);

				red = (byte)((srcR * red2 + srcR * dia + red2 * sia + 0xff) >> 8);
				green = (byte)((srcG * green2 + srcG * dia + green2 * sia + 0xff) >> 8);
				blue = (byte)((srcB * blue2 + srcB * dia + blue2 * sia + 0xff) >> 8);

				logPosition [managerInitialized + 3 * i] = red;
				logPosition [managerInitialized + 3 * i + 1] = green;
				logPosition [managerInitialized + 3 * i + 2] = blue;
			}
		}

		/// <summary>
		/// One gray byte per destination pixel, treated as opaque (alpha fixed at 255). The source
		/// supplies two bytes per pixel, a value followed by its alpha, so it advances by 2*i.
		/// </summary>
		internal override void SearchEditor(byte[] logPosition, int managerInitialized, int pathHeader, byte[] firstWindow, int lockMap, 
			byte[] generatorDisposed, int nextPath)
		{
			byte alpha = 0xff;

			byte gray;
			byte srcV;
			byte srcG;
			byte srcA;
			byte gray2;

			for (int i = 0; i < pathHeader; i++)
			{
				if (generatorDisposed [nextPath + i] == 0)
					continue;

				srcV = firstWindow [lockMap + 2 * i];
				srcA = firstWindow [lockMap + 2 * i + 1];

				if (generatorDisposed [nextPath + i] < 0xff)
				{
					srcA = (byte)((srcA * generatorDisposed [nextPath + i] + 0xff) >> 8);
				}

				if (srcA == 0)
					continue;
				
				srcG = (byte)((srcV * srcA + 0xff) >> 8);

				gray = logPosition [managerInitialized + i];

				gray2 = gray;

				byte sia = (byte)(0xff - srcA);
				byte dia = (byte)(0xff - alpha);

				// Example: gray 200 under black with full source alpha but mask 128. srcA becomes
				// 128, srcG is 0 and sia is 127, so (200*127 + 255) >> 8 = 100. Half coverage of
				// black halves the gray.
				gray = (byte)((srcG * gray2 + srcG * dia + gray2 * sia + 0xff) >> 8);

				logPosition [managerInitialized + i] = gray;
			}
		}

		/// <summary>
		/// Single-colour gray variant. The packed colour holds the value in its low byte and its
		/// alpha in bits 8-15, not in bits 24-31 as in the ARGB overloads.
		/// </summary>
		internal override void SearchEditor(byte[] logPosition, int managerInitialized, int pathHeader, int firstWindow, byte[] lockMap, 
			int generatorDisposed)
		{
			byte alpha = 0xff;

			byte gray;
			byte srcG;
			byte srcV;
			byte srcA;
			byte gray2;

			srcV = (byte)((firstWindow) & 0xff);

			for (int i = 0; i < pathHeader; i++)
			{
				if (lockMap [generatorDisposed + i] == 0)
					continue;

				srcA = (byte)((firstWindow >> 8) & 0xff);

				if (lockMap [generatorDisposed + i] < 0xff)
				{
					srcA = (byte)((srcA * lockMap [generatorDisposed + i] + 0xff) >> 8);
				}

				if (srcA == 0)
					continue;
				
				srcG = (byte)((srcV * srcA + 0xff) >> 8);
				
				gray = logPosition [managerInitialized + i];
				gray2 = gray;

				byte sia = (byte)(0xff - srcA);
				byte dia = (byte)(0xff - alpha);

				gray = (byte)((srcG * gray2 + srcG * dia + gray2 * sia + 0xff) >> 8);

				logPosition [managerInitialized + i] = gray;
			}
		}

		/// <summary>
		/// Gray-plus-alpha destination with two bytes per pixel, value then alpha, blended with the
		/// same multiply formula and source-over alpha as the RGBA overloads.
		/// </summary>
		internal override void SortAddin(byte[] logPosition, int managerInitialized, int pathHeader, byte[] firstWindow, int lockMap, 
			byte[] generatorDisposed, int nextPath)
		{
			byte alpha;
			byte gray;
			byte srcV;
			byte srcG;
			byte srcA;
			byte gray2;

			for (int i = 0; i < pathHeader; i++)
			{
				if (generatorDisposed [nextPath + i] == 0)
					continue;

				srcV = firstWindow [lockMap + 2 * i];
				srcA = firstWindow [lockMap + 2 * i + 1];

				if (generatorDisposed [nextPath + i] < 0xff)
				{
					srcA = (byte)((srcA * generatorDisposed [nextPath + i] + 0xff) >> 8);
				}

				if (srcA == 0)
					continue;
				
				srcG = (byte)((srcV * srcA + 0xff) >> 8);

				gray = logPosition [managerInitialized + 2 * i];
				alpha = logPosition [managerInitialized + 2 * i + 1];

				// Unlike QuoteAction, there is no special case for a transparent destination. With
				// alpha 0, gray2 becomes 0 and dia 255, so gray ends as srcG (the source value
				// already scaled by srcA) and alpha ends as srcA.
				gray2 = (byte)((gray * alpha + 0xff) >> 8);

				byte sia = (byte)(0xff - srcA);
				byte dia = (byte)(0xff - alpha);

				gray = (byte)((srcG * gray2 + srcG * dia + gray2 * sia + 0xff) >> 8);

				alpha = (byte)(srcA + alpha - ((srcA * alpha + 0xff) >> 8));
				
				logPosition [managerInitialized + 2 * i] = gray;
				logPosition [managerInitialized + 2 * i + 1] = alpha;
			}
		}

		/// <summary>
		/// Single-colour form of the gray-plus-alpha blend. The value comes from the low byte and
		/// the alpha from bits 8-15.
		/// </summary>
		internal override void SortAddin(byte[] logPosition, int managerInitialized, int pathHeader, int firstWindow, byte[] lockMap, 
			int generatorDisposed)
		{
			byte alpha;
			byte gray;
			byte srcG;
			byte srcV;
			byte srcA;
			byte gray2;

			srcV = (byte)((firstWindow) & 0xff);

			for (int i = 0; i < pathHeader; i++)
			{
				if (lockMap [generatorDisposed + i] == 0)
					continue;

				srcA = (byte)((firstWindow >> 8) & 0xff);

				if (lockMap [generatorDisposed + i] < 0xff)
				{
					srcA = (byte)((srcA * lockMap [generatorDisposed + i] + 0xff) >> 8);
				}

				if (srcA == 0)
					continue;
				
				srcG = (byte)((srcV * srcA + 0xff) >> 8);
				
				gray = logPosition [managerInitialized + 2 * i];
				alpha = logPosition [managerInitialized + 2 * i + 1];
				gray2 = (byte)((gray * alpha + 0xff) >> 8);

				byte sia = (byte)(0xff - srcA);
				byte dia = (byte)(0xff - alpha);

				gray = (byte)((srcG * gray2 + srcG * dia + gray2 * sia + 0xff) >> 8);
				alpha = (byte)(srcA + alpha - ((srcA * alpha + 0xff) >> 8));

				logPosition [managerInitialized + 2 * i] = gray;
				logPosition [managerInitialized + 2 * i + 1] = alpha;
			}
		}
		#endregion // Methods
	}

	/// <summary>
	/// Overlay blend. Each channel chooses its formula by comparing twice the destination channel
	/// with the destination alpha. Darker destinations use 2*S*D plus the one-sided terms; lighter
	/// ones use Sa*Da - 2*(Da-D)*(Sa-S) plus the same terms. In this class sia is 255 minus the
	/// destination alpha and dia is 255 minus the source alpha, the reverse of Toolbox.
	/// </summary>
	internal class AssistantService : PackageStream
	{
		#region Constructors and Destructor

		public AssistantService()
		{
		}

		#endregion // Constructors and Destructor

		#region Methods

		/// <summary>
		/// Packed ARGB overlay with a per-pixel source. Parameters have the same roles as in the
		/// multiply overloads: destination and offset, pixel count, source and offset, mask and
		/// offset.
		/// </summary>
		internal override void QuoteAction(int[] logPosition, int managerInitialized, int pathHeader, int[] firstWindow, int lockMap, 
			byte[] generatorDisposed, int nextPath)
		{
			byte alpha;
			byte red;
			byte green;
			byte blue;
			byte red2;
			byte green2;
			byte blue2;
			byte srcR;
			byte srcG;
			byte srcB;
			byte srcA;

			for (int i = 0; i < pathHeader; i++)
			{
				if (generatorDisposed [nextPath + i] == 0)
					continue;

				srcA = (byte)((firstWindow [lockMap + i] >> 24) & 0xff);
				srcR = (byte)((firstWindow [lockMap + i] >> 16) & 0xff);
				srcG = (byte)((firstWindow [lockMap + i] >> 8) & 0xff);
				srcB = (byte)((firstWindow [lockMap + i]) & 0xff);

				if (generatorDisposed [nextPath + i] < 0xff)
				{
					srcA = (byte)((srcA * generatorDisposed [nextPath + i] + 0xff) >> 8);
				}

				if (srcA == 0)
					continue;
				
				// The source colour is premultiplied in place. The overlay formula uses only
				// premultiplied values.
				srcR = (byte)((srcR * srcA + 0xff) >> 8);
				srcG = (byte)((srcG * srcA + 0xff) >> 8);
				srcB = (byte)((srcB * srcA + 0xff) >> 8);

				alpha = (byte)((logPosition [managerInitialized + i] >> 24) & 0xff);
				red = (byte)((logPosition [managerInitialized + i] >> 16) & 0xff);
				green = (byte)((logPosition [managerInitialized + i] >> 8) & 0xff);
				blue = (byte)((logPosition [managerInitialized + i]) & 0xff);

				// There is no transparent-destination branch here. With alpha 0, red2 is 0 and
				// 2*red < 0 is never true, so the second formula yields (srcR*255 + 255) >> 8 =
				// srcR, and alpha becomes srcA.
				red2 = (byte)((red * alpha + 0xff) >> 8);
				green2 = (byte)((green * alpha + 0xff) >> 8);
				blue2 = (byte)((blue * alpha + 0xff) >> 8);

				byte sia = (byte)(0xff - alpha);
				byte dia = (byte)(0xff - srcA);

				// Example, both opaque (sia = dia = 0). Destination 100 passes the test (200 <
				// 255), so source 200 gives (2*200*100) >> 8 = 156. Destination 200 fails it, so
				// source 100 gives (51000 + 102000 - 40000 - 65025 + 255) >> 8 = 188. The second
				// formula is the expanded form of Sa*Da - 2*(Da-D)*(Sa-S) + S*(255-Da) +
				// D*(255-Sa).
				red = (byte)(((2 * red < alpha) ? (2 * srcR * red2 + srcR * sia + red2 * dia) :
					(srcR * (0xff + alpha) + red2 * (0xff + srcA) - 2 * red2 * srcR - alpha * srcA + 0xff)) >> 8);
				green = (byte)(((2 * green < alpha) ? (2 * srcG * green2 + srcG * sia + green2 * dia) :
					(srcG * (0xff + alpha) + green2 * (0xff + srcA) - 2 * green2 * srcG - alpha * srcA + 0xff)) >> 8);
				blue = (byte)(((2 * blue < alpha) ? (2 * srcB * blue2 + srcB * sia + blue2 * dia) :
					(srcB * (0xff + alpha) + blue2 * (0xff + srcA) - 2 * blue2 * srcB - alpha * srcA + 0xff)) >> 8);
				// Same source-over alpha as in Toolbox. Example: 128 over 128 gives 192.
				alpha = (byte)((srcA + alpha - ((srcA * alpha + 0xff) >> 8)));

				logPosition [managerInitialized + i] = (alpha << 24) + (red << 16) + (green << 8) + blue;
			}
		}

		/// <summary>
		/// Single packed colour in overlay mode. All four channels are re-extracted each pixel,
		/// because srcA is masked and the colour is premultiplied in place inside the loop.
		/// </summary>
		internal override void QuoteAction(int[] logPosition, int managerInitialized, int pathHeader, int firstWindow, byte[] lockMap, 
			int generatorDisposed)
		{
			byte alpha;
			byte red;
			byte green;
			byte blue;
			byte red2;
			byte green2;
			byte blue2;
			byte srcR;
			byte srcG;
			byte srcB;
			byte srcA;

			for (int i = 0; i < pathHeader; i++)
			{
				if (lockMap [generatorDisposed + i] == 0)
					continue;

				srcA = (byte)((firstWindow >> 24) & 0xff);
				srcR = (byte)((firstWindow >> 16) & 0xff);
				srcG = (byte)((firstWindow >> 8) & 0xff);
				srcB = (byte)((firstWindow) & 0xff);

				if (lockMap [generatorDisposed + i] < 0xff)
				{
					srcA = (byte)((srcA * lockMap [generatorDisposed + i] + 0xff) >> 8);
				}

				if (srcA == 0)
					continue;
				
				srcR = (byte)((srcR * srcA + 0xff) >> 8);
				srcG = (byte)((srcG * srcA + 0xff) >> 8);
				srcB = (byte)((srcB * srcA + 0xff) >> 8);

				alpha = (byte)((logPosition [managerInitialized + i] >> 24) & 0xff);
				red = (byte)((logPosition [managerInitialized + i] >> 16) & 0xff);
				green = (byte)((logPosition [managerInitialized + i] >> 8) & 0xff);
				blue = (byte)((logPosition [managerInitialized + i]) & 0xff);

				red2 = (byte)((red * alpha + 0xff) >> 8);
				green2 = (byte)((green * alpha + 0xff) >> 8);
				blue2 = (byte)((blue * alpha + 0xff) >> 8);

				byte sia = (byte)(0xff - alpha);
				byte dia = (byte)(0xff - srcA);

				red = (byte)(((2 * red < alpha) ? (2 * srcR * red2 + srcR * sia + red2 * dia) : 
					(srcR * (0xff + alpha) + red2 * (0xff + srcA) - 2 * red2 * srcR - alpha * srcA + 0xff)) >> 8);
				green = (byte)(((2 * green < alpha) ? (2 * srcG * green2 + srcG * sia + green2 * dia) :
					(srcG * (0xff + alpha) + green2 * (0xff + srcA) - 2 * green2 * srcG - alpha * srcA + 0xff)) >> 8);
				blue = (byte)(((2 * blue < alpha) ? (2 * srcB * blue2 + srcB * sia + blue2 * dia) :
					(srcB * (0xff + alpha) + blue2 * (0xff + srcA) - 2 * blue2 * srcB - alpha * srcA + 0xff)) >> 8);
				alpha = (byte)((srcA + alpha - ((srcA * alpha + 0xff) >> 8)));

				logPosition [managerInitialized + i] = (alpha << 24) + (red << 16) + (green << 8) + blue;
			}
		}

		/// <summary>
		/// RGBA byte overlay with a per-pixel source. Destination and source both advance four
		/// bytes per pixel in red, green, blue, alpha order.
		/// </summary>
		internal override void QuoteAction(byte[] logPosition, int managerInitialized, int pathHeader, byte[] firstWindow, int lockMap, 
			byte[] generatorDisposed, int nextPath)
		{
			byte alpha;
			byte red;
			byte green;
			byte blue;
			byte red2;
			byte green2;
			byte blue2;
			byte srcR;
			byte srcG;
			byte srcB;
			byte srcA;

			for (int i = 0; i < pathHeader; i++)
			{
				if (generatorDisposed [nextPath + i] == 0)
					continue;

				srcR = firstWindow [lockMap + 4 * i];
				srcG = firstWindow [lockMap + 4 * i + 1];
				srcB = firstWindow [lockMap + 4 * i + 2];
				srcA = firstWindow [lockMap + 4 * i + 3];

				if (generatorDisposed [nextPath + i] < 0xff)
				{
					srcA = (byte)((srcA * generatorDisposed [nextPath + i] + 0xff) >> 8);
				}

				if (srcA == 0)
					continue;
				
				srcR = (byte)((srcR * srcA + 0xff) >> 8);
				srcG = (byte)((srcG * srcA + 0xff) >> 8);
				srcB = (byte)((srcB * srcA + 0xff) >> 8);

				red = logPosition [managerInitialized + 4 * i];
				green = logPosition [managerInitialized + 4 * i + 1];
				blue = logPosition [managerInitialized + 4 * i + 2];
				alpha = logPosition [managerInitialized + 4 * i + 3];

				red2 = (byte)((red * alpha + 0xff) >> 8);
				green2 = (byte)((green * alpha + 0xff) >> 8);
				blue2 = (byte)((blue * alpha + 0xff) >> 8);

				byte sia = (byte)(0xff - alpha);
				byte dia = (byte)(0xff - srcA);

				red = (byte)(((2 * red < alpha) ? (2 * srcR * red2 + srcR * sia + red2 * dia) :
					(srcR * (0xff + alpha) + red2 * (0xff + srcA) - 2 * red2 * srcR - alpha * srcA + 0xff)) >> 8);
				green = (byte)(((2 * green < alpha) ? (2 * srcG * green2 + srcG * sia + green2 * dia) :
					(srcG * (0xff + alpha) + green2 * (0xff + srcA) - 2 * green2 * srcG - alpha * srcA + 0xff)) >> 8);
				blue = (byte)(((2 * blue < alpha) ? (2 * srcB * blue2 + srcB * sia + blue2 * dia) :
					(srcB * (0xff + alpha) + blue2 * (0xff + srcA) - 2 * blue2 * srcB - alpha * srcA + 0xff)) >> 8);
				alpha = (byte)((srcA + alpha - ((srcA * alpha + 0xff) >> 8)));

				logPosition [managerInitialized + 4 * i] = red;
				logPosition [managerInitialized + 4 * i + 1] = green;
				logPosition [managerInitialized + 4 * i + 2] = blue;
				logPosition [managerInitialized + 4 * i + 3] = alpha;
			}
		}

		/// <summary>
		/// Overlay of one packed ARGB colour onto RGBA bytes through a mask.
		/// </summary>
		internal override void QuoteAction(byte[] logPosition, int managerInitialized, int pathHeader, int firstWindow, byte[] lockMap, 
			int generatorDisposed)
		{
			byte alpha;
			byte red;
			byte green;
			byte blue;
			byte red2;
			byte green2;
			byte blue2;
			byte srcR;
			byte srcG;
			byte srcB;
			byte srcA;

			for (int i = 0; i < pathHeader; i++)
			{
				if (lockMap [generatorDisposed + i] == 0)
					continue;

				srcA = (byte)((firstWindow >> 24) & 0xff);
				srcR = (byte)((firstWindow >> 16) & 0xff);
				srcG = (byte)((firstWindow >> 8) & 0xff);
				srcB = (byte)((firstWindow) & 0xff);

				if (lockMap [generatorDisposed + i] < 0xff)
				{
					srcA = (byte)((srcA * lockMap [generatorDisposed + i] + 0xff) >> 8);
				}

				if (srcA == 0)
					continue;
				
				srcR = (byte)((srcR * srcA + 0xff) >> 8);
				srcG = (byte)((srcG * srcA + 0xff) >> 8);
				srcB = (byte)((srcB * srcA + 0xff) >> 8);

				red = logPosition [managerInitialized + 4 * i];
				green = logPosition [managerInitialized + 4 * i + 1];
				blue = logPosition [managerInitialized + 4 * i + 2];
				alpha = logPosition [managerInitialized + 4 * i + 3];

				red2 = (byte)((red * alpha + 0xff) >> 8);
				green2 = (byte)((green * alpha + 0xff) >> 8);
				blue2 = (byte)((blue * alpha + 0xff) >> 8);


				byte sia = (byte)(0xff - alpha);
				byte dia = (byte)(0xff - srcA);

				red = (byte)(((2 * red < alpha) ? (2 * srcR * red2 + srcR * sia + red2 * dia) :
					(srcR * (0xff + alpha) + red2 * (0xff + srcA) - 2 * red2 * srcR - alpha * srcA + 0xff)) >> 8);
				green = (byte)(((2 * green < alpha) ? (2 * srcG * green2 + srcG * sia + green2 * dia) :
					(srcG * (0xff + alpha) + green2 * (0xff + srcA) - 2 * green2 * srcG - alpha * srcA + 0xff)) >> 8);
				blue = (byte)(((2 * blue < alpha) ? (2 * srcB * blue2 + srcB * sia + blue2 * dia) :
					(srcB * (0xff + alpha) + blue2 * (0xff + srcA) - 2 * blue2 * srcB - alpha * srcA + 0xff)) >> 8);
				alpha = (byte)((srcA + alpha - ((srcA * alpha + 0xff) >> 8)));

				logPosition [managerInitialized + 4 * i] = red;
				logPosition [managerInitialized + 4 * i + 1] = green;
				logPosition [managerInitialized + 4 * i + 2] = blue;
				logPosition [managerInitialized + 4 * i + 3] = alpha;
			}
		}

		/// <summary>
		/// Opaque RGB destination. The mask scales the colour bytes together with the alpha, and
		/// the colour is premultiplied by the source alpha before the mask is applied.
		/// </summary>
		internal override void CopyAddin(byte[] logPosition, int managerInitialized, int pathHeader, byte[] firstWindow, int lockMap, 
			byte[] generatorDisposed, int nextPath)
		{
			// Fixed opaque destination alpha. It makes sia zero and srcXRed2 equal to srcA*255.
			byte alpha = 0xff;

			byte red;
			byte green;
			byte blue;
			byte red2;
			byte green2;
			byte blue2;

			byte srcR;
			byte srcG;
			byte srcB;
			byte srcA;

			for (int i = 0; i < pathHeader; i++)
			{
				if (generatorDisposed [nextPath + i] == 0)
					continue;

				srcR = firstWindow [lockMap + 4 * i];
				srcG = firstWindow [lockMap + 4 * i + 1];
				srcB = firstWindow [lockMap + 4 * i + 2];
				srcA = firstWindow [lockMap + 4 * i + 3];

				// Premultiplying first and then masking every channel keeps the colour consistent
				// with the masked alpha. A mask of 128 roughly halves both the colour and the
				// alpha.
				srcR = (byte)((srcR * srcA + 0xff) >> 8);
				srcG = (byte)((srcG * srcA + 0xff) >> 8);
				srcB = (byte)((srcB * srcA + 0xff) >> 8);

				if (generatorDisposed [nextPath + i] < 0xff)
				{
					srcR = (byte)((srcR * generatorDisposed [nextPath + i] + 0xff) >> 8);
					srcG = (byte)((srcG * generatorDisposed [nextPath + i] + 0xff) >> 8);
					srcB = (byte)((srcB * generatorDisposed [nextPath + i] + 0xff) >> 8);
					srcA = (byte)((srcA * generatorDisposed [nextPath + i] + 0xff) >> 8);
				}

				if (srcA == 0)
					continue;

				red = logPosition [managerInitialized + 3 * i];
				green = logPosition [managerInitialized + 3 * i + 1];
				blue = logPosition [managerInitialized + 3 * i + 2];

				red2 = red;
				green2 = green;
				blue2 = blue;

				// Source alpha times destination alpha, the first term of the light-destination
				// formula.
				int srcXRed2 = srcA * alpha;

				byte sia = (byte)(0xff - alpha);
				byte dia = (byte)(0xff - srcA);

				// Here the second formula is written directly as Sa*Da - 2*(Da-D)*(Sa-S) +
				// one-sided terms. Example, opaque source 100 on destination 200: 65025 - 2*55*155
				// + 255 = 48230, and >> 8 gives 188, matching the expanded form in QuoteAction.
				// With an opaque destination, red2 is simply the stored byte.
				red = (byte)(((2 * red < alpha) ? (2 * srcR * red2 + srcR * sia + red2 * dia) :
					(srcXRed2 - 2 * (alpha - red) * (srcA - srcR) + srcR * sia + red2 * dia + 0xff)) >> 8);
				green = (byte)(((2 * green < alpha) ? (2 * srcG * green2 + srcG * sia + green2 * dia) :
					(srcXRed2 - 2 * (alpha - green) * (srcA - srcG) + srcG * sia + green2 * dia + 0xff)) >> 8);
				blue = (byte)(((2 * blue < alpha) ? (2 * srcB * blue2 + srcB * sia + blue2 * dia) :
					(srcXRed2 - 2 * (alpha - blue) * (srcA - srcB) + srcB * sia + blue2 * dia + 0xff)) >> 8);

				logPosition [managerInitialized + 3 * i] = red;
				logPosition [managerInitialized + 3 * i + 1] = green;
				logPosition [managerInitialized + 3 * i + 2] = blue;
			}
		}

		/// <summary>
		/// Single-colour form of the opaque RGB overlay. The colour is premultiplied and then
		/// masked on each pixel.
		/// </summary>
		internal override void CopyAddin(byte[] logPosition, int managerInitialized, int pathHeader, int firstWindow, byte[] lockMap, 
			int generatorDisposed)
		{
			byte alpha = 0xff;

			byte red;
			byte green;
			byte blue;
			byte red2;
			byte green2;
			byte blue2;

			byte srcR;
			byte srcG;
			byte srcB;
			byte srcA;

			for (int i = 0; i < pathHeader; i++)
			{
				if (lockMap [generatorDisposed + i] == 0)
					continue;

				srcA = (byte)((firstWindow >> 24) & 0xff);
				srcR = (byte)((firstWindow >> 16) & 0xff);
				srcG = (byte)((firstWindow >> 8) & 0xff);
				srcB = (byte)((firstWindow) & 0xff);
				srcR = (byte)((srcR * srcA + 0xff) >> 8);
				srcG = (byte)((srcG * srcA + 0xff) >> 8);
				srcB = (byte)((srcB * srcA + 0xff) >> 8);

				if (lockMap [generatorDisposed + i] < 0xff)
				{
					srcR = (byte)((srcR * lockMap [generatorDisposed + i] + 0xff) >> 8);
					srcG = (byte)((srcG * lockMap [generatorDisposed + i] + 0xff) >> 8);
					srcB = (byte)((srcB * lockMap [generatorDisposed + i] + 0xff) >> 8);
					srcA = (byte)((srcA * lockMap [generatorDisposed + i] + 0xff) >> 8);
				}

				if (srcA == 0)
					continue;

				red = logPosition [managerInitialized + 3 * i];
				green = logPosition [managerInitialized + 3 * i + 1];
				blue = logPosition [managerInitialized + 3 * i + 2];

				red2 = red;
				green2 = green;
				blue2 = blue;

				int srcXRed2 = srcA * alpha;

				byte sia = (byte)(0xff - alpha);
				byte dia = (byte)(0xff - srcA);

				red = (byte)(((2 * red < alpha) ? (2 * srcR * red2 + srcR * sia + red2 * dia) :
					(srcXRed2 - 2 * (alpha - red) * (srcA - srcR) + srcR * sia + red2 * dia + 0xff)) >> 8);
				green = (byte)(((2 * green < alpha) ? (2 * srcG * green2 + srcG * sia + green2 * dia) :
					(srcXRed2 - 2 * (alpha - green) * (srcA - srcG) + srcG * sia + green2 * dia + 0xff)) >> 8);
				blue = (byte)(((2 * blue < alpha) ? (2 * srcB * blue2 + srcB * sia + blue2 * dia) :
					(srcXRed2 - 2 * (alpha - blue) * (srcA - srcB) + srcB * sia + blue2 * dia + 0xff)) >> 8);

				logPosition [managerInitialized + 3 * i] = red;
				logPosition [managerInitialized + 3 * i + 1] = green;
				logPosition [managerInitialized + 3 * i + 2] = blue;
			}
		}

		/// <summary>
		/// Overlay onto an opaque one-byte gray destination. The source provides a value byte and
		/// an alpha byte per pixel, and the value is premultiplied before the mask scales both.
		/// </summary>
		internal override void SearchEditor(byte[] logPosition, int managerInitialized, int pathHeader, byte[] firstWindow, int lockMap, 
			byte[] generatorDisposed, int nextPath)
		{
			byte alpha = 0xff;

			byte gray;
			byte srcV;
			byte srcA;

			for (int i = 0; i < pathHeader; i++)
			{
				if (generatorDisposed [nextPath + i] == 0)
					continue;

				srcV = firstWindow [lockMap + 2 * i];
				srcA = firstWindow [lockMap + 2 * i + 1];
				srcV = (byte)((srcV * srcA + 0xff) >> 8);

				if (generatorDisposed [nextPath + i] < 0xff)
				{
					srcV = (byte)((srcV * generatorDisposed [nextPath + i] + 0xff) >> 8);
					srcA = (byte)((srcA * generatorDisposed [nextPath + i] + 0xff) >> 8);
				}

				if (srcA == 0)
					continue;

				gray = logPosition [managerInitialized + i];

				byte sia = (byte)(0xff - alpha);
				byte dia = (byte)(0xff - srcA);

				int srcXRed2 = alpha * srcA;

				// Example, opaque white on gray 60: 120 < 255, so the first formula gives
				// (2*255*60) >> 8 = 30600 >> 8 = 119. A gray of 128 or more would take the second
				// formula instead.
				gray = (byte)(((2 * gray < alpha) ? (2 * srcV * gray + srcV * sia + gray * dia) :
					(srcXRed2 - (2 * (alpha - gray) * (srcA - srcV)) + srcV * sia + gray * dia + 0xff)) >> 8);

				logPosition [managerInitialized + i] = gray;
			}
		}

		/// <summary>
		/// Single-colour gray overlay. The value is in the low byte and the alpha in bits 8-15 of
		/// firstWindow; both are re-derived each pixel before masking.
		/// </summary>
		internal override void SearchEditor(byte[] logPosition, int managerInitialized, int pathHeader, int firstWindow, byte[] lockMap, 
			int generatorDisposed)
		{
			byte alpha = 0xff;

			byte gray;
			byte srcV;
			byte srcA;

			for (int i = 0; i < pathHeader; i++)
			{
				if (lockMap [generatorDisposed + i] == 0)
					continue;

				srcA = (byte)((firstWindow >> 8) & 0xff);
				srcV = (byte)((firstWindow) & 0xff);
				srcV = (byte)((srcV * srcA + 0xff) >> 8);

				if (lockMap [generatorDisposed + i] < 0xff)
				{
					srcV = (byte)((srcV * lockMap [generatorDisposed + i] + 0xff) >> 8);
					srcA = (byte)((srcA * lockMap [generatorDisposed + i] + 0xff) >> 8);
				}

				if (srcA == 0)
					continue;

				gray = logPosition [managerInitialized + i];

				byte sia = (byte)(0xff - alpha);
				byte dia = (byte)(0xff - srcA);

				int srcXRed2 = alpha * srcA;

				gray = (byte)(((2 * gray < alpha) ? (2 * srcV * gray + srcV * sia + gray * dia) :
					(srcXRed2 - (2 * (alpha - gray) * (srcA - srcV)) + srcV * sia + gray * dia + 0xff)) >> 8);

				logPosition [managerInitialized + i] = gray;
			}
		}

		#endregion // Methods
	}
}
