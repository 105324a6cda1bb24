/*
 * Blends a source into a destination pixel buffer in place, weighted by an 8-bit coverage mask,
 * for several pixel layouts: packed 32-bit ARGB ints, 4-byte RGBA, 3-byte RGB, 1-byte gray and
 * 2-byte gray plus alpha. TreeNodeSerializer declares the overload set, and its defaults throw
 * NotSupportedException, except the single-color OrderPage, which does nothing. BuilderTable
 * overrides all ten overloads, each as a pair: one takes a per-pixel source array with its start
 * offset, the other repeats one packed source color for every pixel. For each pixel, every
 * override skips zero coverage, scales the source alpha by coverage, skips a fully transparent
 * result, then applies the same per-channel formula and writes the pixel back. DatabaseType is a
 * small holder of a ToolbarSite and a PdfBlendMode that can be copied from another instance.
 */
using System;

using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.iOS
{
	/// <summary>
	/// Mutable holder whose fields are read and written directly by code in the same assembly.
	/// </summary>
	class DatabaseType
	{
		internal string wrapperHeader;
		internal ToolbarSite syncObjectCollection;
		/// <summary>
		/// Starts as PdfBlendMode.Normal in the parameterless constructor, and the copy constructor
		/// carries it over.
		/// </summary>
		internal PdfBlendMode urlCount;

		internal DatabaseType ()
		{
			urlCount = PdfBlendMode.Normal;
		}

		/// <summary>
		/// Builds a fresh ToolbarSite from the other instance's one, so the two holders do not
		/// share that object, and copies the blend mode; the string field keeps its default.
		/// </summary>
		internal DatabaseType (DatabaseType wrapperHeader)
		{
			syncObjectCollection = new ToolbarSite (wrapperHeader.syncObjectCollection);
			urlCount = wrapperHeader.urlCount;
		}
	}

	/// <summary>
	/// Base for the blend routines, with one overload per pixel layout and source kind; callers can
	/// hold a subclass through this type and dispatch virtually.
	/// </summary>
	class TreeNodeSerializer
	{
		public TreeNodeSerializer ()
		{
		}

		/// <summary>
		/// Default for a layout a subclass does not support: calling it throws instead of silently
		/// leaving the destination unchanged.
		/// </summary>
		internal virtual void CheckClient (int[] wrapperHeader, int syncObjectCollection, int urlCount, int[] rootQuery, int address, byte[] childPath, int firstId)
		{
			throw new NotSupportedException ();
		}

		internal virtual void CheckClient (int[] wrapperHeader, int syncObjectCollection, int urlCount, int rootQuery, byte[] address, int childPath)
		{
			throw new NotSupportedException ();
		}

		internal virtual void CheckClient (byte[] wrapperHeader, int syncObjectCollection, int urlCount, byte[] rootQuery, int address, byte[] childPath, int firstId)
		{
			throw new NotSupportedException ();
		}

		internal virtual void CheckClient (byte[] wrapperHeader, int syncObjectCollection, int urlCount, int rootQuery, byte[] address, int childPath)
		{
			throw new NotSupportedException ();
		}

		internal virtual void AttachDevice (byte[] wrapperHeader, int syncObjectCollection, int urlCount, byte[] rootQuery, int address, byte[] childPath, int firstId)
		{
			throw new NotSupportedException ();
		}

		internal virtual void AttachDevice (byte[] wrapperHeader, int syncObjectCollection, int urlCount, int rootQuery, byte[] address, int childPath)
		{
			throw new NotSupportedException ();
		}

		internal virtual void LoadConfig (byte[] wrapperHeader, int syncObjectCollection, int urlCount, byte[] rootQuery, int address, byte[] childPath, int firstId)
		{
			throw new NotSupportedException ();
		}

		internal virtual void LoadConfig (byte[] wrapperHeader, int syncObjectCollection, int urlCount, int rootQuery, byte[] address, int childPath)
		{
			throw new NotSupportedException ();
		}

		internal virtual void OrderPage (byte[] wrapperHeader, int syncObjectCollection, int urlCount, byte[] rootQuery, int address, byte[] childPath, int firstId)
		{
			throw new NotSupportedException ();
		}
		
		/// <summary>
		/// Unlike its siblings this default returns without touching the buffer, so a subclass that
		/// does not override it leaves RGB destinations unchanged.
		/// </summary>
		internal virtual void OrderPage(byte[] wrapperHeader, int syncObjectCollection, int urlCount, int rootQuery, byte[] address, int childPath)
		{
		}
	}
	
	/// <summary>
	/// Implements every overload with one blend: for each channel, when Sc·Da + Dc·Sa ≤ Sa·Da the
	/// result is Sc·(255−Da) + Dc·(255−Sa), otherwise Sa·(Sc·Da + Dc·Sa − Sa·Da)/Sc is added to
	/// that, with products on a 0–65025 scale and shifted right by 8 to return to bytes.
	/// </summary>
	class BuilderTable : TreeNodeSerializer
	{
		public BuilderTable ()
		{
		}

		/// <summary>
		/// Destination and source are packed ints with alpha in bits 24–31 and blue in bits 0–7;
		/// pixel i is at destination offset + i, source offset + i and coverage offset + i, so all
		/// three arrays must hold the given count of elements past their offsets.
		/// </summary>
		internal override void CheckClient (int[] wrapperHeader, int syncObjectCollection, int urlCount, int[] rootQuery, int address, byte[] childPath, int firstId)
		{
			byte alpha;
			byte red;
			byte green;
			byte blue;
			byte sourceAlpha;
			byte sourceRed;
			byte sourceGreen;
			byte sourceBlue;
			byte coverage;
			
	       	for (int i = 0; i < urlCount; ++i)
			{
				coverage = childPath[firstId + i];
				
				// Zero coverage leaves the destination pixel untouched and skips all reads of the
				// source and destination.
				if (coverage != 0)
				{
					// The mask after the shift matters: for a pixel with alpha of 128 or more the
					// int is negative, and the arithmetic right shift fills with sign bits that
					// 0xFF removes, keeping Convert.ToByte in range.
					sourceAlpha = Convert.ToByte ((int)((rootQuery[address + i] >> 24) & 0xFF));
					sourceRed = Convert.ToByte ((int)((rootQuery[address + i] >> 16) & 0xFF));
					sourceGreen = Convert.ToByte ((int)((rootQuery[address + i] >> 8) & 0xFF));
					sourceBlue = Convert.ToByte ((int)((rootQuery[address + i]) & 0xFF));
					
					// Full coverage keeps the source alpha as is; partial coverage multiplies it
					// in, e.g. alpha 255 at coverage 128 gives (255·128 + 255) >> 8 = 128, and the
					// largest possible result is 254, so Convert.ToByte never overflows.
					if (coverage < 255)
					{
						sourceAlpha = Convert.ToByte ((int)(sourceAlpha * coverage + 255) >> 8);
					}

					// A source made fully transparent by coverage would leave the pixel as it was,
					// so the destination is neither read nor rewritten.
					if (sourceAlpha != 0)
					{
						alpha = Convert.ToByte ((int)((wrapperHeader[syncObjectCollection + i] >> 24) & 0xFF));
						red = Convert.ToByte ((int)((wrapperHeader[syncObjectCollection + i] >> 16) & 0xFF));
						green = Convert.ToByte ((int)((wrapperHeader[syncObjectCollection + i] >> 8) & 0xFF));
						blue = Convert.ToByte ((int)((wrapperHeader[syncObjectCollection + i]) & 0xFF));
						
						// Despite the names, the first value is 255 minus the destination alpha
						// and weights the source channel, and the second is 255 minus the scaled
						// source alpha and weights the destination channel.
						byte sourceInverseAlpha = (byte)(255 - alpha);
						byte inverseCoverage = (byte)(255 - sourceAlpha);

					    // Here the plain names hold the destination channels and the
					    // source-prefixed names hold the source channels, so this product is Dc·Sa
					    // and the next group is Sc·Da.
					    int srcRed = red * sourceAlpha;
					    int srcGreen = green * sourceAlpha;
					    int srcBlue = blue * sourceAlpha;

					    int dstRed = sourceRed * alpha;
					    int dstGreen = sourceGreen * alpha;
					    int dstBlue = sourceBlue * alpha;

					    // Sa·Da, the threshold that picks the branch for each channel below.
					    int dstAlbhaRate = sourceAlpha * alpha;

					    // Worked case, both opaque, destination 200 and source 100: 200·255 +
					    // 100·255 = 76500 > 65025, so 255·11475/100 = 29261, plus 0 + 0 + 255 =
					    // 29516, and >> 8 gives 115; with destination 50 the sum 38250 stays under
					    // the threshold and the channel becomes 0. A source channel of 0 takes the
					    // first branch to avoid dividing by zero, and the cap at 0xffff keeps the
					    // shifted value within a byte.
					    red = (byte)((sourceRed == 0 || dstRed + srcRed <= dstAlbhaRate ? sourceRed * sourceInverseAlpha + red * inverseCoverage : System.Math.Min(sourceAlpha * (dstRed + srcRed - dstAlbhaRate) / sourceRed + sourceRed * sourceInverseAlpha + red * inverseCoverage + 255, 0xffff)) >> 8);
					    green = (byte)((sourceGreen == 0 || dstGreen + srcGreen <= dstAlbhaRate ? sourceGreen * sourceInverseAlpha + green * inverseCoverage : System.Math.Min(sourceAlpha * (dstGreen + srcGreen - dstAlbhaRate) / sourceGreen + sourceGreen * sourceInverseAlpha + green * inverseCoverage + 255, 0xffff)) >> 8);
					    blue = (byte)((sourceBlue == 0 || dstBlue + srcBlue <= dstAlbhaRate ? sourceBlue * sourceInverseAlpha + blue * inverseCoverage : System.Math.Min(sourceAlpha * (dstBlue + srcBlue - dstAlbhaRate) / sourceBlue + sourceBlue * sourceInverseAlpha + blue * inverseCoverage + 255, 0xffff)) >> 8);
					    // Combined alpha is Sa + Da − Sa·Da/255, e.g. 128 and 128 give 256 −
					    // ((16384 + 255) >> 8) = 192; it stays within 0–255.
					    alpha = (byte)(sourceAlpha + alpha - ((sourceAlpha * alpha + 255) >> 8));

						// Shifting the byte alpha by 24 sets the sign bit when alpha is 128 or
						// more; in the default unchecked context this wraps to a negative int that
						// holds the intended bits.
						wrapperHeader[syncObjectCollection + i] = (alpha << 24) + (red << 16) + (green << 8) + blue;
					}
				}
			}
		}

		/// <summary>
		/// Single-color form for packed int destinations: the source color is a packed ARGB int and
		/// the coverage bytes start at the given offset.
		/// </summary>
		internal override void CheckClient (int[] wrapperHeader, int syncObjectCollection, int urlCount, int rootQuery, byte[] address, int childPath)
		{
			byte alpha;
			byte red;
			byte green;
			byte blue;
			byte sourceAlpha;
			// The color channels do not change per pixel, so they are unpacked once before the
			// loop.
			byte sourceRed = Convert.ToByte ((int)((rootQuery >> 16) & 0xFF));
			byte sourceGreen = Convert.ToByte ((int)((rootQuery >> 8) & 0xFF));
			byte sourceBlue = Convert.ToByte ((int)((rootQuery) & 0xFF));
			byte coverage;
			
	       	for (int i = 0; i < urlCount; ++i)
			{
				coverage = address[childPath + i];
				
				if (coverage != 0)
				{
					// The alpha is unpacked again on every pixel because the coverage step below
					// overwrites it, and reusing it would compound one pixel's coverage into the
					// next.
					sourceAlpha = Convert.ToByte ((int)((rootQuery >> 24) & 0xFF));
					
					if (coverage < 255)
					{
						sourceAlpha = Convert.ToByte ((int)(sourceAlpha * coverage + 255) >> 8);
					}

					if (sourceAlpha != 0)
					{
						alpha = Convert.ToByte ((int)((wrapperHeader[syncObjectCollection + i] >> 24) & 0xFF));
						red = Convert.ToByte ((int)((wrapperHeader[syncObjectCollection + i] >> 16) & 0xFF));
						green = Convert.ToByte ((int)((wrapperHeader[syncObjectCollection + i] >> 8) & 0xFF));
						blue = Convert.ToByte ((int)((wrapperHeader[syncObjectCollection + i]) & 0xFF));
						
						byte sourceInverseAlpha = (byte)(255 - alpha);
						byte inverseCoverage = (byte)(255 - sourceAlpha);

					    int srcRed = red * sourceAlpha;
					    int srcGreen = green * sourceAlpha;
					    int srcBlue = blue * sourceAlpha;

					    int dstRed = sourceRed * alpha;
					    int dstGreen = sourceGreen * alpha;
					    int dstBlue = sourceBlue * alpha;

					    int dstAlbhaRate = sourceAlpha * alpha;

					    red = (byte)((sourceRed == 0 || dstRed + srcRed <= dstAlbhaRate ? sourceRed * sourceInverseAlpha + red * inverseCoverage : System.Math.Min(sourceAlpha * (dstRed + srcRed - dstAlbhaRate) / sourceRed + sourceRed * sourceInverseAlpha + red * inverseCoverage + 255, 0xffff)) >> 8);
					    green = (byte)((sourceGreen == 0 || dstGreen + srcGreen <= dstAlbhaRate ? sourceGreen * sourceInverseAlpha + green * inverseCoverage : System.Math.Min(sourceAlpha * (dstGreen + srcGreen - dstAlbhaRate) / sourceGreen + sourceGreen * sourceInverseAlpha + green * inverseCoverage + 255, 0xffff)) >> 8);
					    blue = (byte)((sourceBlue == 0 || dstBlue + srcBlue <= dstAlbhaRate ? sourceBlue * sourceInverseAlpha + blue * inverseCoverage : System.Math.Min(sourceAlpha * (dstBlue + srcBlue - dstAlbhaRate) / sourceBlue + sourceBlue * sourceInverseAlpha + blue * inverseCoverage + 255, 0xffff)) >> 8);
					    alpha = (byte)(sourceAlpha + alpha - ((sourceAlpha * alpha + 255) >> 8));
					    
						wrapperHeader[syncObjectCollection + i] = (alpha << 24) + (red << 16) + (green << 8) + blue;
					}
				}
			}
		}

		/// <summary>
		/// Byte layout with four bytes per pixel in R, G, B, A order for both destination and
		/// source, so pixel i starts at offset + 4·i, while the coverage array still has one byte
		/// per pixel.
		/// </summary>
		internal override void CheckClient (byte[] wrapperHeader, int syncObjectCollection, int urlCount, byte[] rootQuery, int address, byte[] childPath, int firstId)
		{
			byte alpha;
			byte red;
			byte green;
			byte blue;
			byte sourceAlpha;
			byte sourceRed;
			byte sourceGreen;
			byte sourceBlue;
			byte coverage;
			
	       	for (int i = 0; i < urlCount; ++i)
			{
				coverage = childPath[firstId + i];
				
				if (coverage != 0)
				{
					sourceRed = rootQuery[address + 4 * i];
					sourceGreen = rootQuery[address + 4 * i + 1];
					sourceBlue = rootQuery[address + 4 * i + 2];
					sourceAlpha = rootQuery[address + 4 * i + 3];
					
					if (coverage < 255)
					{
						sourceAlpha = Convert.ToByte ((int)(sourceAlpha * coverage + 255) >> 8);
					}

					if (sourceAlpha != 0)
					{
						// The destination alpha is read from the fourth byte and updated with the
						// combined alpha below, so destinations with partial alpha are handled.
						red = wrapperHeader[syncObjectCollection + 4 * i];
						green = wrapperHeader[syncObjectCollection + 4 * i + 1];
						blue = wrapperHeader[syncObjectCollection + 4 * i + 2];
						alpha = wrapperHeader[syncObjectCollection + 4 * i + 3];
						
						byte sourceInverseAlpha = (byte)(255 - alpha);
						byte inverseCoverage = (byte)(255 - sourceAlpha);

					    int srcRed = red * sourceAlpha;
					    int srcGreen = green * sourceAlpha;
					    int srcBlue = blue * sourceAlpha;

					    int dstRed = sourceRed * alpha;
					    int dstGreen = sourceGreen * alpha;
					    int dstBlue = sourceBlue * alpha;

					    int dstAlbhaRate = sourceAlpha * alpha;

					    red = (byte)((sourceRed == 0 || dstRed + srcRed <= dstAlbhaRate ? sourceRed * sourceInverseAlpha + red * inverseCoverage : System.Math.Min(sourceAlpha * (dstRed + srcRed - dstAlbhaRate) / sourceRed + sourceRed * sourceInverseAlpha + red * inverseCoverage + 255, 0xffff)) >> 8);
					    green = (byte)((sourceGreen == 0 || dstGreen + srcGreen <= dstAlbhaRate ? sourceGreen * sourceInverseAlpha + green * inverseCoverage : System.Math.Min(sourceAlpha * (dstGreen + srcGreen - dstAlbhaRate) / sourceGreen + sourceGreen * sourceInverseAlpha + green * inverseCoverage + 255, 0xffff)) >> 8);
					    blue = (byte)((sourceBlue == 0 || dstBlue + srcBlue <= dstAlbhaRate ? sourceBlue * sourceInverseAlpha + blue * inverseCoverage : System.Math.Min(sourceAlpha * (dstBlue + srcBlue - dstAlbhaRate) / sourceBlue + sourceBlue * sourceInverseAlpha + blue * inverseCoverage + 255, 0xffff)) >> 8);
					    alpha = (byte)(sourceAlpha + alpha - ((sourceAlpha * alpha + 255) >> 8));

						wrapperHeader[syncObjectCollection + 4 * i] = red;
						wrapperHeader[syncObjectCollection + 4 * i + 1] = green;
						wrapperHeader[syncObjectCollection + 4 * i + 2] = blue;
						wrapperHeader[syncObjectCollection + 4 * i + 3] = alpha;
					}
				}
			}
		}

		/// <summary>
		/// Same four-byte destination as the overload above, with one packed ARGB source color used
		/// for every pixel and its color channels unpacked once.
		/// </summary>
		internal override void CheckClient (byte[] wrapperHeader, int syncObjectCollection, int urlCount, int rootQuery, byte[] address, int childPath)
		{
			byte alpha;
			byte red;
			byte green;
			byte blue;
			byte sourceAlpha;
			byte sourceRed = Convert.ToByte ((int)((rootQuery >> 16) & 0xFF));
			byte sourceGreen = Convert.ToByte ((int)((rootQuery >> 8) & 0xFF));
			byte sourceBlue = Convert.ToByte ((int)((rootQuery) & 0xFF));
			byte coverage;
			
	       	for (int i = 0; i < urlCount; ++i)
			{
				coverage = address[childPath + i];
				
				if (coverage != 0)
				{
					sourceAlpha = Convert.ToByte ((int)((rootQuery >> 24) & 0xFF));
					
					if (coverage < 255)
					{
						sourceAlpha = Convert.ToByte ((int)(sourceAlpha * coverage + 255) >> 8);
					}

					if (sourceAlpha != 0)
					{
						red = wrapperHeader[syncObjectCollection + 4 * i];
						green = wrapperHeader[syncObjectCollection + 4 * i + 1];
						blue = wrapperHeader[syncObjectCollection + 4 * i + 2];
						alpha = wrapperHeader[syncObjectCollection + 4 * i + 3];
						
						byte sourceInverseAlpha = (byte)(255 - alpha);
						byte inverseCoverage = (byte)(255 - sourceAlpha);

					    int srcRed = red * sourceAlpha;
					    int srcGreen = green * sourceAlpha;
					    int srcBlue = blue * sourceAlpha;

					    int dstRed = sourceRed * alpha;
					    int dstGreen = sourceGreen * alpha;
					    int dstBlue = sourceBlue * alpha;

					    int dstAlbhaRate = sourceAlpha * alpha;

					    red = (byte)((sourceRed == 0 || dstRed + srcRed <= dstAlbhaRate ? sourceRed * sourceInverseAlpha + red * inverseCoverage : System.Math.Min(sourceAlpha * (dstRed + srcRed - dstAlbhaRate) / sourceRed + sourceRed * sourceInverseAlpha + red * inverseCoverage + 255, 0xffff)) >> 8);
					    green = (byte)((sourceGreen == 0 || dstGreen + srcGreen <= dstAlbhaRate ? sourceGreen * sourceInverseAlpha + green * inverseCoverage : System.Math.Min(sourceAlpha * (dstGreen + srcGreen - dstAlbhaRate) / sourceGreen + sourceGreen * sourceInverseAlpha + green * inverseCoverage + 255, 0xffff)) >> 8);
					    blue = (byte)((sourceBlue == 0 || dstBlue + srcBlue <= dstAlbhaRate ? sourceBlue * sourceInverseAlpha + blue * inverseCoverage : System.Math.Min(sourceAlpha * (dstBlue + srcBlue - dstAlbhaRate) / sourceBlue + sourceBlue * sourceInverseAlpha + blue * inverseCoverage + 255, 0xffff)) >> 8);
					    alpha = (byte)(sourceAlpha + alpha - ((sourceAlpha * alpha + 255) >> 8));
						
						wrapperHeader[syncObjectCollection + 4 * i] = red;
						wrapperHeader[syncObjectCollection + 4 * i + 1] = green;
						wrapperHeader[syncObjectCollection + 4 * i + 2] = blue;
						wrapperHeader[syncObjectCollection + 4 * i + 3] = alpha;
					}
				}
			}
		}

		/// <summary>
		/// Three-byte R, G, B destination without an alpha byte, blended from four-byte RGBA source
		/// pixels.
		/// </summary>
		internal override void OrderPage (byte[] wrapperHeader, int syncObjectCollection, int urlCount, byte[] rootQuery, int address, byte[] childPath, int firstId)
		{
			// The destination is treated as fully opaque: this fixed alpha makes the
			// source-channel weight 255 − 255 = 0 and stays 255 because nothing is written back
			// for alpha.
			byte alpha = 255;
			byte red;
			byte green;
			byte blue;
			byte sourceAlpha;
			byte sourceRed;
			byte sourceGreen;
			byte sourceBlue;
			byte coverage;
			
	       	for (int i = 0; i < urlCount; ++i)
			{
				coverage = childPath[firstId + i];
				
				if (coverage != 0)
				{
					sourceRed = rootQuery[address + 4 * i];
					sourceGreen = rootQuery[address + 4 * i + 1];
					sourceBlue = rootQuery[address + 4 * i + 2];
					sourceAlpha = rootQuery[address + 4 * i + 3];
					
					if (coverage < 255)
					{
						sourceAlpha = Convert.ToByte ((int)(sourceAlpha * coverage + 255) >> 8);
					}

					if (sourceAlpha != 0)
					{
						// The destination stride is 3·i while the source stride is 4·i, so the two
						// offsets advance at different rates.
						red = wrapperHeader[syncObjectCollection + 3 * i];
						green = wrapperHeader[syncObjectCollection + 3 * i + 1];
						blue = wrapperHeader[syncObjectCollection + 3 * i + 2];
						
						byte sourceInverseAlpha = (byte)(255 - alpha);
						byte inverseCoverage = (byte)(255 - sourceAlpha);

					    int srcRed = red * sourceAlpha;
					    int srcGreen = green * sourceAlpha;
					    int srcBlue = blue * sourceAlpha;

					    int dstRed = sourceRed * alpha;
					    int dstGreen = sourceGreen * alpha;
					    int dstBlue = sourceBlue * alpha;

					    int dstAlbhaRate = sourceAlpha * alpha;

					    // With the destination alpha fixed at 255 a source channel of 0 always
					    // satisfies Dc·Sa ≤ Sa·255, so the division branch is never reached with a
					    // zero divisor; this overload therefore has no zero check and no 0xffff
					    // cap.
					    red = (byte)((dstRed + srcRed <= dstAlbhaRate ? sourceRed * sourceInverseAlpha + red * inverseCoverage : sourceAlpha * (dstRed + srcRed - dstAlbhaRate) / sourceRed + sourceRed * sourceInverseAlpha + red * inverseCoverage + 255) >> 8);
					    green = (byte)((dstGreen + srcGreen <= dstAlbhaRate ? sourceGreen * sourceInverseAlpha + green * inverseCoverage : sourceAlpha * (dstGreen + srcGreen - dstAlbhaRate) / sourceGreen + sourceGreen * sourceInverseAlpha + green * inverseCoverage + 255) >> 8);
					    blue = (byte)((dstBlue + srcBlue <= dstAlbhaRate ? sourceBlue * sourceInverseAlpha + blue * inverseCoverage : sourceAlpha * (dstBlue + srcBlue - dstAlbhaRate) / sourceBlue + sourceBlue * sourceInverseAlpha + blue * inverseCoverage + 255) >> 8);

						wrapperHeader[syncObjectCollection + 3 * i] = red;
						wrapperHeader[syncObjectCollection + 3 * i + 1] = green;
						wrapperHeader[syncObjectCollection + 3 * i + 2] = blue;
					}
				}
			}
		}
		
		/// <summary>
		/// Single-color form for the three-byte opaque destination, taking a packed ARGB source
		/// color and a coverage array with its offset.
		/// </summary>
		internal override void OrderPage(byte[] wrapperHeader, int syncObjectCollection, int urlCount, int rootQuery, byte[] address, int childPath)
		{
			byte alpha = 255;
			byte red;
			byte green;
			byte blue;
			byte sourceAlpha;
			byte sourceRed;
			byte sourceGreen;
			byte sourceBlue;
			byte coverage;
			
	       	for (int i = 0; i < urlCount; ++i)
			{
				coverage = address[childPath + i];
				
				if (coverage != 0)
				{
					// The source channels are unpacked again on every pixel because partial
					// coverage scales them in place below.
					sourceRed = Convert.ToByte ((int)((rootQuery >> 16) & 0xFF));
					sourceGreen = Convert.ToByte ((int)((rootQuery >> 8) & 0xFF));
					sourceBlue = Convert.ToByte ((int)((rootQuery) & 0xFF));
					sourceAlpha = Convert.ToByte ((int)((rootQuery >> 24) & 0xFF));
					
					// Here coverage scales the red, green and blue channels as well as alpha, by
					// the same (x·coverage + 255) >> 8 rule, e.g. red 200 at coverage 64 becomes
					// 50.
					if (coverage < 255)
					{
						sourceRed = Convert.ToByte ((int)(sourceRed * coverage + 255) >> 8);
						sourceGreen = Convert.ToByte ((int)(sourceGreen * coverage + 255) >> 8);
						sourceBlue = Convert.ToByte ((int)(sourceBlue * coverage + 255) >> 8);
						sourceAlpha = Convert.ToByte ((int)(sourceAlpha * coverage + 255) >> 8);
					}

					if (sourceAlpha != 0)
					{
						red =  wrapperHeader[syncObjectCollection + 3 * i];
						green = wrapperHeader[syncObjectCollection + 3 * i + 1];
						blue = wrapperHeader[syncObjectCollection + 3 * i + 2];
						
						byte sourceInverseAlpha = (byte)(255 - alpha);
						byte inverseCoverage = (byte)(255 - sourceAlpha);

					    int srcRed = red * sourceAlpha;
					    int srcGreen = green * sourceAlpha;
					    int srcBlue = blue * sourceAlpha;

					    int dstRed = sourceRed * alpha;
					    int dstGreen = sourceGreen * alpha;
					    int dstBlue = sourceBlue * alpha;

					    int dstAlbhaRate = sourceAlpha * alpha;

					    red = (byte)((dstRed + srcRed <= dstAlbhaRate ? sourceRed * sourceInverseAlpha + red * inverseCoverage : sourceAlpha * (dstRed + srcRed - dstAlbhaRate) / sourceRed + sourceRed * sourceInverseAlpha + red * inverseCoverage + 255) >> 8);
					    green = (byte)((dstGreen + srcGreen <= dstAlbhaRate ? sourceGreen * sourceInverseAlpha + green * inverseCoverage : sourceAlpha * (dstGreen + srcGreen - dstAlbhaRate) / sourceGreen + sourceGreen * sourceInverseAlpha + green * inverseCoverage + 255) >> 8);
					    blue = (byte)((dstBlue + srcBlue <= dstAlbhaRate ? sourceBlue * sourceInverseAlpha + blue * inverseCoverage : sourceAlpha * (dstBlue + srcBlue - dstAlbhaRate) / sourceBlue + sourceBlue * sourceInverseAlpha + blue * inverseCoverage + 255) >> 8);
						
						wrapperHeader[syncObjectCollection + 3 * i] = red;
						wrapperHeader[syncObjectCollection + 3 * i + 1] = green;
						wrapperHeader[syncObjectCollection + 3 * i + 2] = blue;
					}
				}
			}
		}

		/// <summary>
		/// One-byte gray destination treated as opaque, blended from two-byte source pixels holding
		/// value then alpha at offset + 2·i.
		/// </summary>
		internal override void AttachDevice (byte[] wrapperHeader, int syncObjectCollection, int urlCount, byte[] rootQuery, int address, byte[] childPath, int firstId)
		{
			byte alpha = 255;
			byte value;
			byte sourceAlpha;
			byte sourceValue;
			byte coverage;
			
	       	for (int i = 0; i < urlCount; ++i)
			{
				coverage = childPath[firstId + i];
				
				if (coverage != 0)
				{
					sourceValue = rootQuery[address + 2 * i];
					sourceAlpha = rootQuery[address + 2 * i + 1];
					
					if (coverage < 255)
					{
						sourceAlpha = Convert.ToByte ((int)(sourceAlpha * coverage + 255) >> 8);
					}

					if (sourceAlpha != 0)
					{
						// Only the value byte is read; the destination alpha stays the fixed 255,
						// so the blended alpha is never computed.
						value = wrapperHeader[syncObjectCollection + i];
						
						byte sourceInverseAlpha = (byte)(255 - alpha);
						byte inverseCoverage = (byte)(255 - sourceAlpha);

					    int srcValue = value * sourceAlpha;

					    int dstValue = sourceValue * alpha;

					    int dstAlbhaRate = sourceAlpha * alpha;

					    // Same formula on a single channel; with destination alpha 255 a source
					    // value of 0 always takes the first branch, so the division never sees
					    // zero.
					    value = (byte)((dstValue + srcValue <= dstAlbhaRate ? sourceValue * sourceInverseAlpha + value * inverseCoverage : sourceAlpha * (dstValue + srcValue - dstAlbhaRate) / sourceValue + sourceValue * sourceInverseAlpha + value * inverseCoverage + 255) >> 8);

						wrapperHeader[syncObjectCollection + i] = value;
					}
				}
			}
		}

		/// <summary>
		/// Single-color form for the one-byte gray destination: the packed source holds the value
		/// in bits 0–7 and the alpha in bits 8–15.
		/// </summary>
		internal override void AttachDevice (byte[] wrapperHeader, int syncObjectCollection, int urlCount, int rootQuery, byte[] address, int childPath)
		{
			byte alpha = 255;
			byte value;
			byte sourceAlpha;
			byte sourceValue = Convert.ToByte ((int)((rootQuery) & 0xFF));
			byte coverage;
			
	       	for (int i = 0; i < urlCount; ++i)
			{
				coverage = address[childPath + i];
				
				if (coverage != 0)
				{
					// Re-read on each pixel because partial coverage overwrites the scaled alpha,
					// while the value is read once before the loop.
					sourceAlpha = Convert.ToByte ((int)((rootQuery >> 8) & 0xFF));

					if (coverage < 255)
					{
						sourceAlpha = Convert.ToByte ((int)(sourceAlpha * coverage + 255) >> 8);
					}

					if (sourceAlpha != 0)
					{
						value = wrapperHeader[syncObjectCollection + i];
						
						byte sourceInverseAlpha = (byte)(255 - alpha);
						byte inverseCoverage = (byte)(255 - sourceAlpha);

					    int srcValue = value * sourceAlpha;

					    int dstValue = sourceValue * alpha;

					    int dstAlbhaRate = sourceAlpha * alpha;

					    value = (byte)((dstValue + srcValue <= dstAlbhaRate ? sourceValue * sourceInverseAlpha + value * inverseCoverage : sourceAlpha * (dstValue + srcValue - dstAlbhaRate) / sourceValue + sourceValue * sourceInverseAlpha + value * inverseCoverage + 255) >> 8);

						wrapperHeader[syncObjectCollection + i] = value;
					}
				}
			}
		}

		/// <summary>
		/// Two-byte destination with value then alpha at offset + 2·i, blended from a two-byte
		/// source of the same layout; both bytes of each covered pixel are written back.
		/// </summary>
		internal override void LoadConfig (byte[] wrapperHeader, int syncObjectCollection, int urlCount, byte[] rootQuery, int address, byte[] childPath, int firstId)
		{
			byte value;
			byte alpha;
			byte sourceAlpha;
			byte sourceValue;
			byte coverage;
			
	       	for (int i = 0; i < urlCount; ++i)
			{
				coverage = childPath[firstId + i];
				
				if (coverage != 0)
				{
					sourceValue = rootQuery[address + 2 * i];
					sourceAlpha = rootQuery[address + 2 * i + 1];
					
					if (coverage < 255)
					{
						sourceAlpha = Convert.ToByte ((int)(sourceAlpha * coverage + 255) >> 8);
					}

					if (sourceAlpha != 0)
					{
						// The destination alpha comes from the buffer here, so unlike the gray
						// overloads the zero check and the 0xffff cap are needed on the value
						// channel.
						value = wrapperHeader[syncObjectCollection + 2 * i];
						alpha = wrapperHeader[syncObjectCollection + 2 * i + 1];
						
						byte sourceInverseAlpha = (byte)(255 - alpha);
						byte inverseCoverage = (byte)(255 - sourceAlpha);

					    int srcValue = value * sourceAlpha;

					    int dstValue = sourceValue * alpha;

					    int dstAlbhaRate = sourceAlpha * alpha;

					    value = (byte)((sourceValue == 0 || dstValue + srcValue <= dstAlbhaRate ? sourceValue * sourceInverseAlpha + value * inverseCoverage : System.Math.Min(sourceAlpha * (dstValue + srcValue - dstAlbhaRate) / sourceValue + sourceValue * sourceInverseAlpha + value * inverseCoverage + 255, 0xffff)) >> 8);
						// Same combined-alpha rule as the packed overloads, e.g. a destination
						// alpha of 0 takes the scaled source alpha unchanged.
						alpha = (byte)(sourceAlpha + alpha - ((sourceAlpha * alpha + 255) >> 8));

						wrapperHeader[syncObjectCollection + 2 * i] = value;
						wrapperHeader[syncObjectCollection + 2 * i + 1] = alpha;
					}
				}
			}
		}

		/// <summary>
		/// Single-color form for the two-byte value-plus-alpha destination, with the same packed
		/// layout as the single-color gray overload: value in the low byte, alpha in the next.
		/// </summary>
		internal override void LoadConfig (byte[] wrapperHeader, int syncObjectCollection, int urlCount, int rootQuery, byte[] address, int childPath)
		{
			// This initial 255 is never used, since each covered pixel replaces it with its own
			// destination alpha before the blend.
			byte alpha = 255;
			byte value;
			byte sourceAlpha;
			byte sourceValue = Convert.ToByte ((int)((rootQuery) & 0xFF));
			byte coverage;
			
	       	for (int i = 0; i < urlCount; ++i)
			{
				coverage = address[childPath + i];
				
				if (coverage != 0)
				{
					sourceAlpha = Convert.ToByte ((int)((rootQuery >> 8) & 0xFF));

					if (coverage < 255)
					{
						sourceAlpha = Convert.ToByte ((int)(sourceAlpha * coverage + 255) >> 8);
					}

					if (sourceAlpha != 0)
					{
						value = wrapperHeader[syncObjectCollection + 2 * i];
						// Read per pixel from the second byte, so the formula below weights each
						// pixel by its own stored alpha.
						alpha = wrapperHeader[syncObjectCollection + 2 * i + 1];
						
						byte sourceInverseAlpha = (byte)(255 - alpha);
						byte inverseCoverage = (byte)(255 - sourceAlpha);

					    int srcValue = value * sourceAlpha;

					    int dstValue = sourceValue * alpha;

					    int dstAlbhaRate = sourceAlpha * alpha;

					    value = (byte)((sourceValue == 0 || dstValue + srcValue <= dstAlbhaRate ? sourceValue * sourceInverseAlpha + value * inverseCoverage : System.Math.Min(sourceAlpha * (dstValue + srcValue - dstAlbhaRate) / sourceValue + sourceValue * sourceInverseAlpha + value * inverseCoverage + 255, 0xffff)) >> 8);
						alpha = (byte)(sourceAlpha + alpha - ((sourceAlpha * alpha + 255) >> 8));

						wrapperHeader[syncObjectCollection + 2 * i] = value;
						wrapperHeader[syncObjectCollection + 2 * i + 1] = alpha;
					}
				}
			}
		}
	}
}
