/*
 * Blends source pixels into destination pixel buffers in place, weighting each source by its alpha
 * and by one coverage byte per pixel. The methods come in pairs: the first overload reads one
 * source pixel per destination pixel from an array, and the second applies one packed color across
 * the whole run. Each source alpha is halved before use, so an alpha of 255 contributes 127.
 * SortPane and ClearPlugin store a destination alpha, merge it with the source alpha and rescale
 * the color weight; EditComponent and OpenPackage blend color only.
 */
namespace MivaFen.Render.Mono
{
	internal class ProjectSerializer: ServerTable
	{
		public ProjectSerializer():base() {}

		/// <summary>
		/// Blends packed 32-bit ARGB pixels from optionsToken, starting at uriMap, into
		/// activeUserData, starting at generatorHandle, for filterList pixels. rootVersion,
		/// starting at syncObjectCount, holds the coverage bytes. A count of zero or less changes
		/// nothing, and arrays that are too short throw IndexOutOfRangeException.
		/// </summary>
		internal override void SortPane(int[] activeUserData, int generatorHandle, int filterList, int[] optionsToken, int uriMap, byte[] rootVersion, int syncObjectCount)
		{
			byte resA, resR, resG, resB;
			byte valA, valR, valG, valB;

			double alpha, invalpha, invsrcalpha;

			for(int i = 0; i < filterList; i++)
			{
				// Scales the source alpha by coverage with (a*c+255)>>8, since + binds before >>,
				// then halves it. Example: a=200 and c=128 give 25855>>8=100, which is halved to
				// 50.
				valA = (byte)(((optionsToken[uriMap + i] >> 24) & 0xff) * rootVersion[syncObjectCount + i] + 0xff >> 8);
				valA = (byte)(valA >> 1);

				if(valA != 0)
				{
					if(valA == 255)
					{
						activeUserData[generatorHandle + i] = optionsToken[uriMap + i];
					}
					else
					{
						valR = (byte)((optionsToken[uriMap + i] >> 16) & 0xff);
						valG = (byte)((optionsToken[uriMap + i] >> 8) & 0xff);
						valB = (byte)(optionsToken[uriMap + i] & 0xff);

						resA = (byte)((activeUserData[generatorHandle + i] >> 24) & 0xff);
						resR = (byte)((activeUserData[generatorHandle + i] >> 16) & 0xff);
						resG = (byte)((activeUserData[generatorHandle + i] >> 8) & 0xff);
						resB = (byte)(activeUserData[generatorHandle + i] & 0xff);

						alpha = (double)valA/0xff;

						// A destination below full opacity has its alpha merged with the source
						// alpha; an opaque destination keeps 255 and uses the plain weight.
						if(resA != 255) // overlay mode
						{
							invsrcalpha = (double)resA/0xff;

							// The merged alpha is d+a-d*a, the coverage of two stacked layers.
							// Example: d≈0.502 and a=0.5 give about 0.751, which truncates to 191.
							invsrcalpha = invsrcalpha + alpha - (invsrcalpha * alpha);

							resA = (byte)(invsrcalpha * 255);

							// Rescales the weight to the source's share of the merged alpha, about
							// 0.666 in the example above. When the destination alpha is 0 the
							// weight becomes exactly 1, so the source color replaces the
							// destination color. The divisor is nonzero because alpha is above
							// zero here.
							alpha = alpha/invsrcalpha;
						}

						invalpha = 1 - alpha;

						// Each channel is a linear mix whose weights sum to 1, so results stay
						// within 0 to 255; the byte cast truncates toward zero.
						resB = (byte)(resB * invalpha + valB * alpha);
						resG = (byte)(resG * invalpha + valG * alpha);
						resR = (byte)(resR * invalpha + valR * alpha);

						activeUserData[generatorHandle + i] = (resA << 24) + (resR << 16) + (resG << 8) + resB;
					}
				}
			}
		}
		/// <summary>
		/// Single-color form: the packed ARGB value in optionsToken is applied to every pixel, and
		/// uriMap, starting at rootVersion, supplies the coverage.
		/// </summary>
		internal override void SortPane(int[] activeUserData, int generatorHandle, int filterList, int optionsToken, byte[] uriMap, int rootVersion)
		{
			byte resA, resR, resG, resB;
			byte valA;

			byte valR = (byte)((optionsToken >> 16) & 0xff);
			byte valG = (byte)((optionsToken >> 8) & 0xff);
			byte valB = (byte)(optionsToken & 0xff);

			double alpha, invalpha, invsrcalpha;

			for(int i = 0; i < filterList; i++)
			{
				// The alpha is recomputed for each pixel because coverage varies from pixel to
				// pixel.
				valA = (byte)((((optionsToken >> 24) & 0xff) * uriMap[rootVersion + i] + 0xff >> 8));
				valA = (byte)(valA >> 1);

				if(valA != 0)
				{
					if(valA == 255)
					{
						activeUserData[generatorHandle + i] = optionsToken;
					}
					else
					{
						resA = (byte)((activeUserData[generatorHandle + i] >> 24) & 0xff);
						resR = (byte)((activeUserData[generatorHandle + i] >> 16) & 0xff);
						resG = (byte)((activeUserData[generatorHandle + i] >> 8) & 0xff);
						resB = (byte)(activeUserData[generatorHandle + i] & 0xff);

						alpha = (double)valA/0xff;

						if(resA != 255) // overlay mode
						{
							invsrcalpha = (double)resA/0xff;

							invsrcalpha = invsrcalpha + alpha - (invsrcalpha * alpha);

							resA = (byte)(invsrcalpha * 255);

							alpha = alpha/invsrcalpha;
						}

						invalpha = 1 - alpha;

						resB = (byte)(resB * invalpha + valB * alpha);
						resG = (byte)(resG * invalpha + valG * alpha);
						resR = (byte)(resR * invalpha + valR * alpha);

						activeUserData[generatorHandle + i] = (resA << 24) + (resR << 16) + (resG << 8) + resB;
					}
				}
			}
		}
		/// <summary>
		/// Blends 4-byte pixels stored in red, green, blue, alpha order. Pixel i sits at uriMap+4*i
		/// in the source and at generatorHandle+4*i in the destination, while coverage stays one
		/// byte per pixel.
		/// </summary>
		internal override void SortPane(byte[] activeUserData, int generatorHandle, int filterList, byte[] optionsToken, int uriMap, byte[] rootVersion, int syncObjectCount)
		{
			byte resA, resR, resG, resB;
			byte valA, valR, valG, valB;

			double alpha, invalpha, invsrcalpha;

			for(int i = 0; i < filterList; i++)
			{
				if(rootVersion[syncObjectCount + i] != 0)
				{
					// Here the alpha is only halved; coverage is applied afterward as a fraction
					// rather than by an integer shift.
					valA = (byte)optionsToken[uriMap + 4 * i + 3];
					valA = (byte)(valA >> 1);

					if(valA != 0)
					{
						valR = (byte)optionsToken[uriMap + 4 * i];
						valG = (byte)optionsToken[uriMap + 4 * i + 1];
						valB = (byte)optionsToken[uriMap + 4 * i + 2];

						resR = (byte)activeUserData[generatorHandle + 4 * i];
						resG = (byte)activeUserData[generatorHandle + 4 * i + 1];
						resB = (byte)activeUserData[generatorHandle + 4 * i + 2];
						resA = (byte)activeUserData[generatorHandle + 4 * i + 3];

						// The weight is coverage/255 times halved alpha/255, computed left to
						// right in double. Example: coverage 255 and alpha 255 give 127/255≈0.498.
						alpha = (double)rootVersion[syncObjectCount + i]/0xff * valA/0xff;

						if(resA != 255) // overlay mode
						{
							invsrcalpha = (double)resA/0xff;

							invsrcalpha = invsrcalpha + alpha - (invsrcalpha * alpha);

							resA = (byte)(invsrcalpha * 255);

							alpha = alpha/invsrcalpha;
						}

						invalpha = 1 - alpha;

						resB = (byte)(resB * invalpha + valB * alpha);
						resG = (byte)(resG * invalpha + valG * alpha);
						resR = (byte)(resR * invalpha + valR * alpha);

						// Writing the merged alpha back to the fourth byte lets later calls blend
						// against it.
						activeUserData[generatorHandle + 4 * i] = resR;
						activeUserData[generatorHandle + 4 * i + 1] = resG;
						activeUserData[generatorHandle + 4 * i + 2] = resB;
						activeUserData[generatorHandle + 4 * i + 3] = resA;
					}
				}
			}
		}
		/// <summary>
		/// Single-color RGBA form: optionsToken holds a packed ARGB value, which is written into
		/// each pixel in RGBA byte order.
		/// </summary>
		internal override void SortPane(byte[] activeUserData, int generatorHandle, int filterList, int optionsToken, byte[] uriMap, int rootVersion)
		{
			byte resA, resR, resG, resB;
			byte valA;

			byte valR = (byte)((optionsToken >> 16) & 0xff);
			byte valG = (byte)((optionsToken >> 8) & 0xff);
			byte valB = (byte)(optionsToken & 0xff);

			double alpha, invalpha, invsrcalpha;

			for(int i = 0; i < filterList; i++)
			{
				if(uriMap[rootVersion + i] != 0)
				{
					// The halved alpha is tested before coverage is applied, so a color alpha of 0
					// or 1 leaves the buffer unchanged whatever the coverage.
					valA = (byte)((optionsToken >> 24) & 0xff);
					valA = (byte)(valA >> 1);

					if(valA != 0)
					{
						// Applies coverage with (a*c+255)>>8. Example: a halved alpha of 127 and
						// coverage 128 give 16511>>8=64.
						valA = (byte)((valA * uriMap[rootVersion + i] + 0xff) >> 8);

						if(valA == 255)
						{
							activeUserData[generatorHandle + 4 * i] = valR;
							activeUserData[generatorHandle + 4 * i + 1] = valG;
							activeUserData[generatorHandle + 4 * i + 2] = valB;
							activeUserData[generatorHandle + 4 * i + 3] = valA;
						}
						else
						{
							resR = (byte)activeUserData[generatorHandle + 4 * i];
							resG = (byte)activeUserData[generatorHandle + 4 * i + 1];
							resB = (byte)activeUserData[generatorHandle + 4 * i + 2];
							resA = (byte)activeUserData[generatorHandle + 4 * i + 3];

							alpha = (double)valA/0xff;
							if(resA != 255) // overlay mode
							{
								invsrcalpha = (double)resA/0xff;

								invsrcalpha = invsrcalpha + alpha - (invsrcalpha * alpha);

								resA = (byte)(invsrcalpha * 255);

								alpha = alpha/invsrcalpha;
							}

							invalpha = 1 - alpha;

							resB = (byte)(resB * invalpha + valB * alpha);
							resG = (byte)(resG * invalpha + valG * alpha);
							resR = (byte)(resR * invalpha + valR * alpha);

							activeUserData[generatorHandle + 4 * i] = resR;
							activeUserData[generatorHandle + 4 * i + 1] = resG;
							activeUserData[generatorHandle + 4 * i + 2] = resB;
							activeUserData[generatorHandle + 4 * i + 3] = resA;
						}
					}
				}
			}
		}

		/// <summary>
		/// Blends 2-byte value-plus-alpha source pixels, at uriMap+2*i, into a 1-byte destination,
		/// at generatorHandle+i. The destination has no alpha to merge.
		/// </summary>
		internal override void EditComponent(byte[] activeUserData, int generatorHandle, int filterList, byte[] optionsToken, int uriMap, byte[] rootVersion, int syncObjectCount)
		{
			byte res;
			byte val, valL;

			double alpha, invalpha;

			for(int i = 0; i < filterList; i++)
			{
				if(rootVersion[syncObjectCount + i] != 0)
				{
					valL = (byte)optionsToken[uriMap + 2 * i + 1];
					valL = (byte)(valL >> 1);

					if(valL != 0)
					{
						val = (byte)optionsToken[uriMap + 2 * i];
						res = (byte)activeUserData[generatorHandle + i];

						// Example: coverage 128 and alpha 200, halved to 100, give a weight of
						// about 0.197. A destination of 50 and a value of 250 then blend to 89.
						alpha = (double)rootVersion[syncObjectCount + i]/0xff * valL/0xff;
						invalpha = 1 - alpha;

						res = (byte)(res * invalpha + val * alpha);

						activeUserData[generatorHandle + i] = res;
					}
				}
			}
		}
		/// <summary>
		/// In optionsToken the second byte (val) is halved and used as the alpha, and the low byte
		/// (valA) is the value mixed into each pixel.
		/// </summary>
		internal override void EditComponent(byte[] activeUserData, int generatorHandle, int filterList, int optionsToken, byte[] uriMap, int rootVersion)
		{
			byte res;
			byte valL;
			byte val = (byte)((optionsToken >> 8) & 0xff);
			byte valA = (byte)(optionsToken & 0xff);

			double alpha, invalpha;

			for(int i = 0; i < filterList; i++)
			{
				if(uriMap[rootVersion + i] != 0)
				{
					valL = (byte)(val >> 1);

					if(valL != 0)
					{
						res = (byte)activeUserData[generatorHandle + i];

						alpha = (double)uriMap[rootVersion + i]/0xff * valL/0xff;
						invalpha = 1 - alpha;

						res = (byte)(res * invalpha + valA * alpha);

						activeUserData[generatorHandle + i] = res;
					}
				}
			}
		}
		
		/// <summary>
		/// Both source and destination use the 2-byte value-plus-alpha layout, so the destination
		/// alpha is merged and written back beside the value.
		/// </summary>
		internal override void ClearPlugin(byte[] activeUserData, int generatorHandle, int filterList, byte[] optionsToken, int uriMap, byte[] rootVersion, int syncObjectCount)
		{
			byte resA, res;
			byte valA, val;

			double alpha, invalpha, invsrcalpha;

			for(int i = 0; i < filterList; i++)
			{
				if(rootVersion[syncObjectCount + i] != 0)
				{
					valA = (byte)optionsToken[uriMap + 2 * i + 1];
					valA = (byte)(valA >> 1);

					if(valA != 0)
					{
						val = (byte)optionsToken[uriMap + 2 * i];

						res = (byte)activeUserData[generatorHandle + 2 * i];
						resA = (byte)activeUserData[generatorHandle + 2 * i + 1];

						alpha = (double)rootVersion[syncObjectCount + i]/0xff * valA/0xff;

						if(resA != 255) // overlay mode
						{
							invsrcalpha = (double)resA/0xff;

							invsrcalpha = invsrcalpha + alpha - (invsrcalpha * alpha);

							resA = (byte)(invsrcalpha * 255);

							alpha = alpha/invsrcalpha;
						}

						invalpha = 1 - alpha;

						res = (byte)(res * invalpha + val * alpha);

						activeUserData[generatorHandle + 2 * i] = res;
						activeUserData[generatorHandle + 2 * i + 1] = resA;
					}
				}
			}
		}
		/// <summary>
		/// Reads optionsToken with the same layout as the matching EditComponent overload: second
		/// byte halved as the alpha, low byte as the value.
		/// </summary>
		internal override void ClearPlugin(byte[] activeUserData, int generatorHandle, int filterList, int optionsToken, byte[] uriMap, int rootVersion)
		{
			byte resA, res;
			byte valL;
			byte val = (byte)((optionsToken >> 8) & 0xff);
			byte valA = (byte)(optionsToken & 0xff);

			double alpha, invalpha, invsrcalpha;

			for(int i = 0; i < filterList; i++)
			{
				if(uriMap[rootVersion + i] != 0)
				{
					valL = (byte)(val >> 1);

					if(valL != 0)
					{
						res = (byte)activeUserData[generatorHandle + 2 * i];
						resA = (byte)activeUserData[generatorHandle + 2 * i + 1];

						alpha = (double)uriMap[rootVersion + i]/0xff * valL/0xff;

						if(resA != 255) // overlay mode
						{
							invsrcalpha = (double)resA/0xff;

							invsrcalpha = invsrcalpha + alpha - (invsrcalpha * alpha);

							resA = (byte)(invsrcalpha * 255);

							alpha = alpha/invsrcalpha;
						}

						invalpha = 1 - alpha;

						res = (byte)(res * invalpha + valA * alpha);

						activeUserData[generatorHandle + 2 * i] = res;
						activeUserData[generatorHandle + 2 * i + 1] = resA;
					}
				}
			}
		}

		/// <summary>
		/// Blends 4-byte RGBA source pixels into a 3-byte RGB destination at generatorHandle+3*i.
		/// The source alpha only sets the weight; no destination alpha is read or stored.
		/// </summary>
		internal override void OpenPackage(byte[] activeUserData, int generatorHandle, int filterList, byte[] optionsToken, int uriMap, byte[] rootVersion, int syncObjectCount)
		{
			byte resR, resG, resB;
			byte valA, valR, valG, valB;

			double alpha, invalpha;

			for(int i = 0; i < filterList; i++)
			{
				if(rootVersion[syncObjectCount + i] != 0)
				{
					valA = (byte)optionsToken[uriMap + 4 * i + 3];
					valA = (byte)(valA >> 1);

					if(valA != 0)
					{
						valR = (byte)optionsToken[uriMap + 4 * i];
						valG = (byte)optionsToken[uriMap + 4 * i + 1];
						valB = (byte)optionsToken[uriMap + 4 * i + 2];

						resR = (byte)activeUserData[generatorHandle + 3 * i];
						resG = (byte)activeUserData[generatorHandle + 3 * i + 1];
						resB = (byte)activeUserData[generatorHandle + 3 * i + 2];

						alpha = (double)rootVersion[syncObjectCount + i]/0xff * valA/0xff;
						invalpha = 1 - alpha;

						resB = (byte)(resB * invalpha + valB * alpha);
						resG = (byte)(resG * invalpha + valG * alpha);
						resR = (byte)(resR * invalpha + valR * alpha);

						activeUserData[generatorHandle + 3 * i] = resR;
						activeUserData[generatorHandle + 3 * i + 1] = resG;
						activeUserData[generatorHandle + 3 * i + 2] = resB;
					}
				}
			}
		}
		internal override void OpenPackage(byte[] activeUserData, int generatorHandle, int filterList, int optionsToken, byte[] uriMap, int rootVersion)
		{
			byte resR, resG, resB;
			byte valA;

			// The top byte (valR) is halved to give the alpha. valG, valB and val, from the next
			// three bytes, are mixed into red, green and blue.
			byte valR = (byte)((optionsToken >> 24) & 0xff);
			byte valG = (byte)((optionsToken >> 16) & 0xff);
			byte valB = (byte)((optionsToken >> 8) & 0xff);
			byte val = (byte)(optionsToken & 0xff);

			double alpha, invalpha;
	
			for(int i = 0; i < filterList; i++)
			{
				if(uriMap[rootVersion + i] != 0)
				{
					valA = (byte)(valR >> 1);

					if(valA != 0)
					{
						resR = (byte)activeUserData[generatorHandle + 3 * i];
						resG = (byte)activeUserData[generatorHandle + 3 * i + 1];
						resB = (byte)activeUserData[generatorHandle + 3 * i + 2];

						alpha = (double)uriMap[rootVersion + i]/0xff * valA/0xff;
						invalpha = 1 - alpha;

						// Each channel takes the byte one position below its name, so blue uses
						// val and red uses valG.
						resB = (byte)(resB * invalpha + val * alpha);
						resG = (byte)(resG * invalpha + valB * alpha);
						resR = (byte)(resR * invalpha + valG * alpha);

						activeUserData[generatorHandle + 3 * i] = resR;
						activeUserData[generatorHandle + 3 * i + 1] = resG;
						activeUserData[generatorHandle + 3 * i + 2] = resB;
					}
				}
			}
		}		
	}
}
