/*
 * Composites source pixels over destination buffers using premultiplied integer math. Where both
 * layers overlap, each channel keeps the larger of the two premultiplied cross products, and each
 * layer keeps its own share where the other is transparent. Every method scales the source alpha
 * by a per-pixel coverage byte and skips pixels whose coverage or scaled alpha is 0. The paired
 * overloads take either a source array or one packed value. Buffers without an alpha channel are
 * treated as opaque at 255. Division by 255 is approximated as (x+255)>>8, and unlike
 * ProjectSerializer the source alpha is not halved.
 */
using System;

namespace MivaFen.Render.Mono
{
	internal class Teltanex : ServerTable
	{
		public Teltanex() : base(){}

		/// <summary>
		/// Packed ARGB form: source pixel i is at optionsToken[uriMap+i], the destination at
		/// activeUserData[generatorHandle+i], and the coverage at rootVersion[syncObjectCount+i].
		/// </summary>
		internal override void SortPane(int[] activeUserData, int generatorHandle, int filterList, int[] optionsToken, int uriMap, byte[] rootVersion, int syncObjectCount)
		{
			for(int i = 0; i < filterList; i++)
			{
				// Zero coverage leaves the destination pixel untouched.
				if(rootVersion[syncObjectCount + i] != 0)
				{
					byte alpha = (byte)((optionsToken[uriMap + i] >> 24) & 0xff);
					byte resR = (byte)((optionsToken[uriMap + i] >> 16) & 0xff);
					byte resG = (byte)((optionsToken[uriMap + i] >> 8) & 0xff);
					byte resB = (byte)(optionsToken[uriMap + i] & 0xff);

					// Skipping the multiply at coverage 255 changes nothing, because
					// (a*255+255)>>8 equals a for every byte value. Example: 128 gives
					// 32895>>8=128.
					if(rootVersion[syncObjectCount + i] < 255)
					{
						alpha = (byte)((alpha * rootVersion[syncObjectCount + i] + 0xff) >> 8);
					}

					// Only a source alpha of 0 can reach 0 here: with a and c both at least 1, the
					// +255 keeps the result at 1 or more.
					if(alpha != 0)
					{
						// Premultiplies each source channel by the alpha. Example: red 200 at
						// alpha 128 gives 25855>>8=100.
						byte srcpaR = (byte)((resR * alpha + 0xff) >> 8);
						byte srcpaG = (byte)((resG * alpha + 0xff) >> 8);
						byte srcpaB = (byte)((resB * alpha + 0xff) >> 8);

						byte dstA = (byte)((activeUserData[generatorHandle + i] >> 24) & 0xff);
						byte dstR = (byte)((activeUserData[generatorHandle + i] >> 16) & 0xff);
						byte dstG = (byte)((activeUserData[generatorHandle + i] >> 8) & 0xff);
						byte dstB = (byte)(activeUserData[generatorHandle + i] & 0xff);

						// The destination is premultiplied by its own alpha, so a fully
						// transparent destination contributes 0.
						byte dstpaR = (byte)((dstR * dstA + 0xff) >> 8);
						byte dstpaG = (byte)((dstG * dstA + 0xff) >> 8);
						byte dstpaB = (byte)((dstB * dstA + 0xff) >> 8);

						// These are the weights for areas covered by only one layer: the source
						// where the destination is transparent, and the destination where the
						// source is.
						byte SrcDstA = (byte)(0xff - dstA);
						byte SrcinvsrcA = (byte)(0xff - alpha);

						// The larger cross product is the overlap term, both alphas times the
						// larger straight color. Because + binds before >>, the whole sum plus 255
						// is shifted. Example: srcpa 100 at alpha 128 over an opaque destination
						// with dstpa 50 gives (25500+0+6350+255)>>8=125.
						dstR = (byte)(Math.Max(srcpaR * dstA, dstpaR * alpha) + srcpaR * SrcDstA + dstpaR * SrcinvsrcA + 0xff >> 8);
						dstG = (byte)(Math.Max(srcpaG * dstA, dstpaG * alpha) + srcpaG * SrcDstA + dstpaG * SrcinvsrcA + 0xff >> 8);
						dstB = (byte)(Math.Max(srcpaB * dstA, dstpaB * alpha) + srcpaB * SrcDstA + dstpaB * SrcinvsrcA + 0xff >> 8);

						// The alpha is merged only after the channels are computed, because the
						// channel formulas need the old destination alpha. The result is
						// a+d-a*d/255: 128 and 128 give 192, and an opaque destination stays at
						// 255.
						dstA = (byte)(alpha + dstA - ((alpha * dstA + 0xff) >> 8));

						activeUserData[generatorHandle + i] = (dstA << 24) + (dstR << 16) + (dstG << 8) + dstB;
					}

				}
			}
		}
		/// <summary>
		/// Color channels are unpacked once, before the loop. The alpha is re-read on each pass
		/// because coverage scaling overwrites it.
		/// </summary>
		internal override void SortPane(int[] activeUserData, int generatorHandle, int filterList, int optionsToken, byte[] uriMap, int rootVersion)
		{
			byte resR = (byte)((optionsToken >> 16) & 0xff);
			byte resG = (byte)((optionsToken >> 8) & 0xff);
			byte resB = (byte)(optionsToken & 0xff);

			for(int i = 0; i < filterList; i++)
			{
				if(uriMap[rootVersion + i] != 0)
				{
					byte alpha = (byte)((optionsToken >> 24) & 0xff);

					if(uriMap[rootVersion + i] < 255)
					{
						alpha = (byte)((alpha * uriMap[rootVersion + i] + 0xff) >> 8);
					}

					if(alpha != 0)
					{
						byte srcpaR = (byte)((resR * alpha + 0xff) >> 8);
						byte srcpaG = (byte)((resG * alpha + 0xff) >> 8);
						byte srcpaB = (byte)((resB * alpha + 0xff) >> 8);

						byte dstA = (byte)((activeUserData[generatorHandle + i] >> 24) & 0xff);
						byte dstR = (byte)((activeUserData[generatorHandle + i] >> 16) & 0xff);
						byte dstG = (byte)((activeUserData[generatorHandle + i] >> 8) & 0xff);
						byte dstB = (byte)(activeUserData[generatorHandle + i] & 0xff);

						byte dstpaR = (byte)((dstR * dstA + 0xff) >> 8);
						byte dstpaG = (byte)((dstG * dstA + 0xff) >> 8);
						byte dstpaB = (byte)((dstB * dstA + 0xff) >> 8);

						byte SrcDstA = (byte)(0xff - dstA);
						byte SrcinvsrcA = (byte)(0xff - alpha);

						dstR = (byte)(Math.Max(srcpaR * dstA, dstpaR * alpha) + srcpaR * SrcDstA + dstpaR * SrcinvsrcA + 0xff >> 8);
						dstG = (byte)(Math.Max(srcpaG * dstA, dstpaG * alpha) + srcpaG * SrcDstA + dstpaG * SrcinvsrcA + 0xff >> 8);
						dstB = (byte)(Math.Max(srcpaB * dstA, dstpaB * alpha) + srcpaB * SrcDstA + dstpaB * SrcinvsrcA + 0xff >> 8);

						dstA = (byte)(alpha + dstA - ((alpha * dstA + 0xff) >> 8));

						activeUserData[generatorHandle + i] = (dstA << 24) + (dstR << 16) + (dstG << 8) + dstB;
					}

				}
			}
		}

		/// <summary>
		/// RGBA byte form with 4 bytes per pixel at uriMap+4*i and generatorHandle+4*i; the merged
		/// alpha goes into the fourth byte.
		/// </summary>
		internal override void SortPane(byte[] activeUserData, int generatorHandle, int filterList, byte[] optionsToken, int uriMap, byte[] rootVersion, int syncObjectCount)
		{
			for(int i = 0; i < filterList; i++)
			{
				if(rootVersion[syncObjectCount + i] != 0)
				{
					byte resR = (byte)optionsToken[uriMap + 4 * i];
					byte resG = (byte)optionsToken[uriMap + 4 * i + 1];
					byte resB = (byte)optionsToken[uriMap + 4 * i + 2];
					byte alpha = (byte)optionsToken[uriMap + 4 * i + 3];

					if(rootVersion[syncObjectCount + i] < 255)
					{
						alpha = (byte)((alpha * rootVersion[syncObjectCount + i] + 0xff) >> 8);
					}

					if(alpha != 0)
					{
						byte srcpaR = (byte)((resR * alpha + 0xff) >> 8);
						byte srcpaG = (byte)((resG * alpha + 0xff) >> 8);
						byte srcpaB = (byte)((resB * alpha + 0xff) >> 8);

						byte dstR = (byte)activeUserData[generatorHandle + 4 * i];
						byte dstG = (byte)activeUserData[generatorHandle + 4 * i + 1];
						byte dstB = (byte)activeUserData[generatorHandle + 4 * i + 2];
						byte dstA = (byte)activeUserData[generatorHandle + 4 * i + 3];

						byte dstpaR = (byte)((dstR * dstA + 0xff) >> 8);
						byte dstpaG = (byte)((dstG * dstA + 0xff) >> 8);
						byte dstpaB = (byte)((dstB * dstA + 0xff) >> 8);

						byte SrcDstA = (byte)(0xff - dstA);
						byte SrcinvsrcA = (byte)(0xff - alpha);

						dstR = (byte)(Math.Max(srcpaR * dstA, dstpaR * alpha) + srcpaR * SrcDstA + dstpaR * SrcinvsrcA + 0xff >> 8);
						dstG = (byte)(Math.Max(srcpaG * dstA, dstpaG * alpha) + srcpaG * SrcDstA + dstpaG * SrcinvsrcA + 0xff >> 8);
						dstB = (byte)(Math.Max(srcpaB * dstA, dstpaB * alpha) + srcpaB * SrcDstA + dstpaB * SrcinvsrcA + 0xff >> 8);

						dstA = (byte)(alpha + dstA - ((alpha * dstA + 0xff) >> 8));

						activeUserData[generatorHandle + 4 * i] = dstR;
						activeUserData[generatorHandle + 4 * i + 1] = dstG;
						activeUserData[generatorHandle + 4 * i + 2] = dstB;
						activeUserData[generatorHandle + 4 * i + 3] = dstA;
					}

				}
			}
		}
		/// <summary>
		/// Single-color RGBA form: the packed ARGB channels are written into the RGBA byte layout.
		/// </summary>
		internal override void SortPane(byte[] activeUserData, int generatorHandle, int filterList, int optionsToken, byte[] uriMap, int rootVersion)
		{
			byte resR = (byte)((optionsToken >> 16) & 0xff);
			byte resG = (byte)((optionsToken >> 8) & 0xff);
			byte resB = (byte)(optionsToken & 0xff);

			for(int i = 0; i < filterList; i++)
			{
				if(uriMap[rootVersion + i] != 0)
				{
					byte alpha = (byte)((optionsToken >> 24) & 0xff);

					if(uriMap[rootVersion + i] < 255)
					{
						alpha = (byte)((alpha * uriMap[rootVersion + i] + 0xff) >> 8);
					}

					if(alpha != 0)
					{
						byte srcpaR = (byte)((resR * alpha + 0xff) >> 8);
						byte srcpaG = (byte)((resG * alpha + 0xff) >> 8);
						byte srcpaB = (byte)((resB * alpha + 0xff) >> 8);

						byte dstR = (byte)activeUserData[generatorHandle + 4 * i];
						byte dstG = (byte)activeUserData[generatorHandle + 4 * i + 1];
						byte dstB = (byte)activeUserData[generatorHandle + 4 * i + 2];
						byte dstA = (byte)activeUserData[generatorHandle + 4 * i + 3];

						byte dstpaR = (byte)((dstR * dstA + 0xff) >> 8);
						byte dstpaG = (byte)((dstG * dstA + 0xff) >> 8);
						byte dstpaB = (byte)((dstB * dstA + 0xff) >> 8);

						byte SrcDstA = (byte)(0xff - dstA);
						byte SrcinvsrcA = (byte)(0xff - alpha);

						dstR = (byte)(Math.Max(srcpaR * dstA, dstpaR * alpha) + srcpaR * SrcDstA + dstpaR * SrcinvsrcA + 0xff >> 8);
						dstG = (byte)(Math.Max(srcpaG * dstA, dstpaG * alpha) + srcpaG * SrcDstA + dstpaG * SrcinvsrcA + 0xff >> 8);
						dstB = (byte)(Math.Max(srcpaB * dstA, dstpaB * alpha) + srcpaB * SrcDstA + dstpaB * SrcinvsrcA + 0xff >> 8);

						dstA = (byte)(alpha + dstA - ((alpha * dstA + 0xff) >> 8));

						activeUserData[generatorHandle + 4 * i] = dstR;
						activeUserData[generatorHandle + 4 * i + 1] = dstG;
						activeUserData[generatorHandle + 4 * i + 2] = dstB;
						activeUserData[generatorHandle + 4 * i + 3] = dstA;
					}

				}
			}
		}

		/// <summary>
		/// Blends 4-byte RGBA source pixels into a 3-byte RGB destination at generatorHandle+3*i.
		/// </summary>
		internal override void OpenPackage(byte[] activeUserData, int generatorHandle, int filterList, byte[] optionsToken, int uriMap, byte[] rootVersion, int syncObjectCount)
		{
			// The destination has no alpha, so it is treated as opaque. With resA at 255, dstpa
			// equals the destination byte and SrcDstA is 0, so the source-only term drops out.
			byte resA = 0xff;
			for(int i = 0; i < filterList; i++)
			{
				if(rootVersion[syncObjectCount + i] != 0)
				{
					byte resR = (byte)optionsToken[uriMap + 4 * i];
					byte resG = (byte)optionsToken[uriMap + 4 * i + 1];
					byte resB = (byte)optionsToken[uriMap + 4 * i + 2];
					byte alpha = (byte)optionsToken[uriMap + 4 * i + 3];

					if(rootVersion[syncObjectCount + i] < 0xff)
					{
						alpha = (byte)((alpha * rootVersion[syncObjectCount + i] + 0xff) >> 8);
					}

					if(alpha != 0)
					{
						byte srcpaR = (byte)((resR * alpha + 0xff) >> 8);
						byte srcpaG = (byte)((resG * alpha + 0xff) >> 8);
						byte srcpaB = (byte)((resB * alpha + 0xff) >> 8);

						byte dstR = (byte)activeUserData[generatorHandle + 3 * i];
						byte dstG = (byte)activeUserData[generatorHandle + 3 * i + 1];
						byte dstB = (byte)activeUserData[generatorHandle + 3 * i + 2];

						byte dstpaR = (byte)((dstR * resA + 0xff) >> 8);
						byte dstpaG = (byte)((dstG * resA + 0xff) >> 8);
						byte dstpaB = (byte)((dstB * resA + 0xff) >> 8);

						byte SrcDstA = (byte)(0xff - resA);
						byte SrcinvsrcA = (byte)(0xff - alpha);

						// This reduces to (max(srcpa*255, d*alpha) + d*(255-alpha) + 255)>>8.
						// Example: source red 200 at alpha 255 over red 100 gives
						// (51000+255)>>8=200.
						dstR = (byte)(Math.Max(srcpaR * resA, dstpaR * alpha) + srcpaR * SrcDstA + dstpaR * SrcinvsrcA + 0xff >> 8);
						dstG = (byte)(Math.Max(srcpaG * resA, dstpaG * alpha) + srcpaG * SrcDstA + dstpaG * SrcinvsrcA + 0xff >> 8);
						dstB = (byte)(Math.Max(srcpaB * resA, dstpaB * alpha) + srcpaB * SrcDstA + dstpaB * SrcinvsrcA + 0xff >> 8);

						// No alpha is written; the destination stays at 3 bytes per pixel.
						activeUserData[generatorHandle + 3 * i] = dstR;
						activeUserData[generatorHandle + 3 * i + 1] = dstG;
						activeUserData[generatorHandle + 3 * i + 2] = dstB;
					}

				}
			}
		}
		/// <summary>
		/// Single-color RGB form: optionsToken is packed ARGB, and its alpha is re-read and scaled
		/// by coverage for each pixel.
		/// </summary>
		internal override void OpenPackage(byte[] activeUserData, int generatorHandle, int filterList, int optionsToken, byte[] uriMap, int rootVersion)
		{
			byte resA = 0xff;

			byte resR = (byte)((optionsToken >> 16) & 0xff);
			byte resG = (byte)((optionsToken >> 8) & 0xff);
			byte resB = (byte)(optionsToken & 0xff);

			for(int i = 0; i < filterList; i++)
			{
				if(uriMap[rootVersion + i] != 0)
				{
					byte alpha = (byte)((optionsToken >> 24) & 0xff);

					if(uriMap[rootVersion + i] < 0xff)
					{
						alpha = (byte)((alpha * uriMap[rootVersion + i] + 0xff) >> 8);
					}

					if(alpha != 0)
					{
						byte srcpaR = (byte)((resR * alpha + 0xff) >> 8);
						byte srcpaG = (byte)((resG * alpha + 0xff) >> 8);
						byte srcpaB = (byte)((resB * alpha + 0xff) >> 8);

						byte dstR = (byte)activeUserData[generatorHandle + 3 * i];
						byte dstG = (byte)activeUserData[generatorHandle + 3 * i + 1];
						byte dstB = (byte)activeUserData[generatorHandle + 3 * i + 2];

						byte dstpaR = (byte)((dstR * resA + 0xff) >> 8);
						byte dstpaG = (byte)((dstG * resA + 0xff) >> 8);
						byte dstpaB = (byte)((dstB * resA + 0xff) >> 8);

						byte SrcDstA = (byte)(0xff - resA);
						byte SrcinvsrcA = (byte)(0xff - alpha);

						dstR = (byte)(Math.Max(srcpaR * resA, dstpaR * alpha) + srcpaR * SrcDstA + dstpaR * SrcinvsrcA + 0xff >> 8);
						dstG = (byte)(Math.Max(srcpaG * resA, dstpaG * alpha) + srcpaG * SrcDstA + dstpaG * SrcinvsrcA + 0xff >> 8);
						dstB = (byte)(Math.Max(srcpaB * resA, dstpaB * alpha) + srcpaB * SrcDstA + dstpaB * SrcinvsrcA + 0xff >> 8);

						activeUserData[generatorHandle + 3 * i] = dstR;
						activeUserData[generatorHandle + 3 * i + 1] = dstG;
						activeUserData[generatorHandle + 3 * i + 2] = dstB;
					}

				}
			}
		}
		
		/// <summary>
		/// Blends 2-byte value-plus-alpha source pixels, at uriMap+2*i, into a 1-byte gray
		/// destination. The destination is treated as opaque through resA, and no alpha is stored.
		/// </summary>
		internal override void EditComponent(byte[] activeUserData, int generatorHandle, int filterList, byte[] optionsToken, int uriMap, byte[] rootVersion, int syncObjectCount)
		{
			var resA = 0xff;

			for(int i = 0; i < filterList; i++)
			{
				if(rootVersion[syncObjectCount + i] != 0)
				{
					byte val = (byte)optionsToken[uriMap + 2 * i];
					byte valA = (byte)optionsToken[uriMap + 2 * i + 1];
					
					if(rootVersion[syncObjectCount + i] < 0xff)
					{
						valA = (byte)((valA * rootVersion[syncObjectCount + i] + 0xff) >> 8);
					}

					if(valA != 0)
					{
						byte srcpa = (byte)((val * valA + 0xff) >> 8);

						byte res = (byte)activeUserData[generatorHandle + i];

						byte respa = (byte)((res * resA + 0xff) >> 8);

						byte SrcDstA = (byte)(0xff - resA);
						byte SrcinvsrcA = (byte)(0xff - valA);

						// With an opaque destination this becomes (max(srcpa*255, res*valA) +
						// res*(255-valA) + 255)>>8.
						res = (byte)(Math.Max(srcpa * resA, respa * valA) + srcpa * SrcDstA + respa * SrcinvsrcA + 0xff >> 8);

						activeUserData[generatorHandle + i] = res;
					}
				}
			}
		}
		/// <summary>
		/// The low byte of optionsToken is the gray value, and the next byte is the alpha, which is
		/// rescaled by coverage for each pixel.
		/// </summary>
		internal override void EditComponent(byte[] activeUserData, int generatorHandle, int filterList, int optionsToken, byte[] uriMap, int rootVersion)
		{
			var resA = 0xff;
			
			byte val = (byte)(optionsToken & 0xff);

			for(int i = 0; i < filterList; i++)
			{
				if(uriMap[rootVersion + i] != 0)
				{
					byte valA = (byte)((optionsToken >> 8) & 0xff);
				
					if(uriMap[rootVersion + i] < 0xff)
					{
						valA = (byte)((valA * uriMap[rootVersion + i] + 0xff) >> 8);
					}

					if(valA != 0)
					{
						byte srcpa = (byte)((val * valA + 0xff) >> 8);

						byte res = (byte)activeUserData[generatorHandle + i];

						byte respa = (byte)((res * resA + 0xff) >> 8);

						byte SrcDstA = (byte)(0xff - resA);
						byte SrcinvsrcA = (byte)(0xff - valA);

						res = (byte)(Math.Max(srcpa * resA, respa * valA) + srcpa * SrcDstA + respa * SrcinvsrcA + 0xff >> 8);

						activeUserData[generatorHandle + i] = res;
					}
				}
			}
		}
		
		/// <summary>
		/// Both sides use the 2-byte value-plus-alpha layout. Unlike EditComponent, the destination
		/// alpha is read, used in the premultiply and overlap terms, and then replaced by the
		/// merged alpha.
		/// </summary>
		internal override void ClearPlugin(byte[] activeUserData, int generatorHandle, int filterList, byte[] optionsToken, int uriMap, byte[] rootVersion, int syncObjectCount)
		{
			for(int i = 0; i < filterList; i++)
			{
				if(rootVersion[syncObjectCount + i] != 0)
				{
					byte val = (byte)optionsToken[uriMap + 2 * i];
					byte valA = (byte)optionsToken[uriMap + 2 * i + 1];
					
					if(rootVersion[syncObjectCount + i] < 0xff)
					{
						valA = (byte)((valA * rootVersion[syncObjectCount + i] + 0xff) >> 8);
					}

					if(valA != 0)
					{
						byte srcpa = (byte)((val * valA + 0xff) >> 8);

						byte res = (byte)activeUserData[generatorHandle + 2 * i];
						byte resA = (byte)activeUserData[generatorHandle + 2 * i + 1];

						byte respa = (byte)((res * resA + 0xff) >> 8);

						byte SrcDstA = (byte)(0xff - resA);
						byte SrcinvsrcA = (byte)(0xff - valA);

						res = (byte)(Math.Max(srcpa * resA, respa * valA) + srcpa * SrcDstA + respa * SrcinvsrcA + 0xff >> 8);
						// The merge happens after the value is computed, because the value formula
						// uses the old alpha. Example: 200 over 100 gives 300-(20255>>8)=221.
						resA = (byte)(valA + resA - ((valA * resA + 0xff) >> 8));

						activeUserData[generatorHandle + 2 * i] = res;
						activeUserData[generatorHandle + 2 * i + 1] = resA;
					}
				}
			}
		}
		/// <summary>
		/// Reads optionsToken with the same layout as the matching EditComponent overload: low byte
		/// as the value, second byte as the alpha.
		/// </summary>
		internal override void ClearPlugin(byte[] activeUserData, int generatorHandle, int filterList, int optionsToken, byte[] uriMap, int rootVersion)
		{
			byte val = (byte)(optionsToken & 0xff);

			for(int i = 0; i < filterList; i++)
			{
				if(uriMap[rootVersion + i] != 0)
				{
					byte valA = (byte)((optionsToken >> 8) & 0xff);
					if(uriMap[rootVersion + i] < 0xff)
					{
						valA = (byte)((valA * uriMap[rootVersion + i] + 0xff) >> 8);
					}

					if(valA != 0)
					{
						byte srcpa = (byte)((val * valA + 0xff) >> 8);

						byte res = (byte)activeUserData[generatorHandle + 2 * i];
						byte resA = (byte)activeUserData[generatorHandle + 2 * i + 1];

						byte respa = (byte)((res * resA + 0xff) >> 8);

						byte SrcDstA = (byte)(0xff - resA);
						byte SrcinvsrcA = (byte)(0xff - valA);

						res = (byte)(Math.Max(srcpa * resA, respa * valA) + srcpa * SrcDstA + respa * SrcinvsrcA + 0xff >> 8);
						resA = (byte)(valA + resA - ((valA * resA + 0xff) >> 8));

						activeUserData[generatorHandle + 2 * i] = res;
						activeUserData[generatorHandle + 2 * i + 1] = resA;
					}
				}
			}
		}
	}
}
