/*
 * Decodes a JPEG-style marker stream into 8-bit samples. JoinForm resets state and calls
 * BuildActivator to parse segments up to the first scan header. Baseline interleaved images are
 * then decoded lazily, one MCU row at a time, by ToggleStream as ShowProcess or CloseFunction pull
 * samples. Progressive or non-interleaved images are instead decoded scan by scan into whole-image
 * coefficient planes by EditAssistant, then turned into pixels by OrderView. Both paths share the
 * bit reader RemoveContext, the Huffman lookup ShowNode, the dequantising inverse transform
 * AddQueue and the clamp table propStoreLength. JoinForm must run before LoadGroup, ShowProcess or
 * CloseFunction.
 */
using System;
using System.IO;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Services;

namespace MivaFen.Wpf
{
	/// <summary>
	/// Holds all parser and decoder state for one image read from the stream given to the
	/// constructor; the read cursor and buffers are per-instance, so one instance decodes one image
	/// at a time.
	/// </summary>
	internal class GroupContext
	{
        /// <summary>
        /// Builds the per-component table objects and the clamp table; no bytes are read until
        /// JoinForm runs.
        /// </summary>
        internal GroupContext(Stream stream)
		{
			rootKeywords = stream;
			// -1 marks the colour transform as not yet known, so JoinForm will choose it; a value
			// set later by ShowOptions is kept.
			currentLine = -1;
			handlerHeader = (timerID = false);
			childColor = (lastKeywords = 0);
			// Default for the value exposed by DeleteDialog, kept when DisableDrive finds nothing,
			// since JoinForm does not reset it.
			optionsCache = 1;
			uriMap = (reasonHeader = 0);
			syncObjectMap = 0;
			userDataHeader = 0;
			childHandler = (childLock = (windowHandle = 0));
			// Each component gets room for 32 rows, which covers the tallest MCU allowed by the
			// sampling-factor check (4 × 8).
			sessionDisposed[0] = new int[32][];
			sessionDisposed[1] = new int[32][];
			sessionDisposed[2] = new int[32][];
			sessionDisposed[3] = new int[32][];
			urlList[0] = new short[64];
			urlList[1] = new short[64];
			urlList[2] = new short[64];
			urlList[3] = new short[64];
			uriHeader[0] = new GroupTree();
			uriHeader[1] = new GroupTree();
			uriHeader[2] = new GroupTree();
			uriHeader[3] = new GroupTree();
			rootGenerator[0] = new GroupTree();
			rootGenerator[1] = new GroupTree();
			rootGenerator[2] = new GroupTree();
			rootGenerator[3] = new GroupTree();
			for (int i = 0; i < 4; i++)
			{
				for (int j = 0; j < 32; j++)
				{
					sessionDisposed[i][j] = null;
				}
				logCollection[i] = null;
			}
			// The field is zero on a fresh instance, so the table is always built here: index 256
			// + v yields v clamped to 0..255 for v in -256..511, e.g. v = -20 gives 0 and v = 300
			// gives 255.
			if (parentKeywords == 0)
			{
				for (int k = -256; k < 0; k++)
				{
					propStoreLength[256 + k] = 0;
				}
				for (int l = 0; l < 256; l++)
				{
					propStoreLength[256 + l] = l;
				}
				for (int m = 256; m < 512; m++)
				{
					propStoreLength[256 + m] = 255;
				}
				parentKeywords = 1;
			}
		}

		/// <summary>
		/// Maps the n-th coefficient in stream order to its index in the 8x8 block; used when
		/// placing decoded coefficients and when storing quantisation tables, so both use the same
		/// layout.
		/// </summary>
		private static int[] nodeHeader = new int[]
		{
			0, 1, 8, 16, 9, 2, 3, 10, 17, 24,
			32, 25, 18, 11, 4, 5, 12, 19, 26, 33,
			40, 48, 41, 34, 27, 20, 13, 6, 7, 14,
			21, 28, 35, 42, 49, 56, 57, 50, 43, 36,
			29, 22, 15, 23, 30, 37, 44, 51, 58, 59,
			52, 45, 38, 31, 39, 46, 53, 60, 61, 54,
			47, 55, 62, 63
		};

		/// <summary>
		/// Sample count per row, from the second 16-bit value of the frame header.
		/// </summary>
		internal int OrderTeltanex
		{
			get
			{
				return childColor;
			}
		}

		/// <summary>
		/// Row count, from the first 16-bit value of the frame header or the height override passed
		/// to JoinForm.
		/// </summary>
		internal int SavePackage
		{
			get
			{
				return lastKeywords;
			}
		}

		/// <summary>
		/// Component count from the frame header, 1 to 4, or 0 when the header was rejected.
		/// </summary>
		internal int UncheckPane
		{
			get
			{
				return syncObjectMap;
			}
		}

		/// <summary>
		/// Value read from the Exif segment by DisableDrive, or 1 if none was found.
		/// </summary>
		internal int DeleteDialog
		{
			get
			{
				return optionsCache;
			}
		}

		/// <summary>
		/// True once an application segment containing "Adobe" was parsed by ShowOptions.
		/// </summary>
		internal bool CloneView
		{
			get
			{
				return lastOutput;
			}
		}

		/// <summary>
		/// Parses headers up to the first scan and sets up decoding; returns false when no valid
		/// scan header is reached. A non-negative height replaces the header's row count, and
		/// colorTransform (not -1) decides the transform for three-component data when no JFIF
		/// segment was seen.
		/// </summary>
		internal bool JoinForm(bool cmykToRgb, int height, int colorTransform)
		{
			activeLine = cmykToRgb;
			handlerHeader = (timerID = false);
			childColor = (lastKeywords = 0);
			syncObjectMap = 0;
			urlHeader = 0;
			firstPath = 0;
			namesMap = 0;
			rootLog = false;
			lastOutput = false;
			rootUserData = 0;
			// On failure the row cursor is pushed to the end so later reads return -1 at once.
			if (!BuildActivator())
			{
				childLock = lastKeywords;
				return false;
			}
			if (height >= 0)
			{
				lastKeywords = height;
			}
			// A single-component image is treated as 1x1 sampled whatever its header says, so its
			// MCU is one 8x8 block.
			if (syncObjectMap == 1)
			{
				outputInstance[0].timerID = (outputInstance[0].uriMap = 1);
			}
			uriMap = outputInstance[0].timerID;
			reasonHeader = outputInstance[0].uriMap;
			for (int i = 1; i < syncObjectMap; i++)
			{
				if (outputInstance[i].timerID > uriMap)
				{
					uriMap = outputInstance[i].timerID;
				}
				if (outputInstance[i].uriMap > reasonHeader)
				{
					reasonHeader = outputInstance[i].uriMap;
				}
			}
			// After scaling, uriMap and reasonHeader are the MCU size in pixels: e.g. largest
			// factors 2 and 2 give a 16x16 unit.
			uriMap *= 8;
			reasonHeader *= 8;
			// Order of precedence for three components: JFIF seen, then caller's choice, then
			// specific component ids, then on by default; other component counts never transform.
			if (currentLine == -1)
			{
				if (syncObjectMap == 3)
				{
					if (rootLog)
					{
						currentLine = 1;
					}
					else if (colorTransform != -1)
					{
						currentLine = colorTransform;
					}
					else if (outputInstance[0].handlerHeader == 82 && outputInstance[1].handlerHeader == 71 && outputInstance[2].handlerHeader == 66)
					{
						currentLine = 0;
					}
					else
					{
						currentLine = 1;
					}
				}
				else
				{
					currentLine = 0;
				}
			}
			// Progressive data, or a scan that does not cover every component, needs the whole
			// image in memory because later scans refine earlier ones.
			if (handlerHeader || !timerID)
			{
				// Pads each plane to whole MCUs: e.g. 100 samples with a 16-pixel unit give (100 +
				// 15) / 16 * 16 = 112.
				messageToken = (childColor + uriMap - 1) / uriMap * uriMap;
				firstVersion = (lastKeywords + reasonHeader - 1) / reasonHeader * reasonHeader;
				for (int j = 0; j < syncObjectMap; j++)
				{
					logCollection[j] = new int[messageToken * firstVersion];
				}
				// Decodes every remaining scan; BuildActivator returns false at the end marker or
				// on bad data, which ends the loop, and whatever was decoded so far is still
				// converted by OrderView.
				for (;;)
				{
					// Restart markers are expected to cycle 208 to 215, starting over at each
					// scan.
					nameSet = 208;
					ToggleActivity();
					EditAssistant();
					if (!BuildActivator())
					{
						break;
					}
				}
				OrderView();
				userDataHeader = 0;
				childHandler = 0;
				childLock = 0;
			}
			else
			{
				// Only one MCU row is held per component, as rows of padded width.
				messageToken = (childColor + uriMap - 1) / uriMap * uriMap;
				for (int k = 0; k < syncObjectMap; k++)
				{
					for (int l = 0; l < reasonHeader; l++)
					{
						sessionDisposed[k][l] = new int[messageToken];
					}
				}
				userDataHeader = 0;
				childHandler = 0;
				childLock = 0;
				// Setting the row index to the MCU height makes the first read call ToggleStream
				// to decode the first MCU row.
				windowHandle = reasonHeader;
				nameSet = 208;
				ToggleActivity();
			}
			return true;
		}

		/// <summary>
		/// Writes every pixel in order. With useStrips the output must be a PdfImageStream and
		/// receives three bytes per pixel in its first strip; otherwise one row of num bytes per
		/// pixel is written per pass.
		/// </summary>
		internal void LoadGroup(Stream output, bool useStrips)
		{
			// Three-component data with the cmyk flag gets a four-byte pixel buffer, and
			// CloseFunction fills only the first three bytes, leaving the fourth at zero.
			int num = (syncObjectMap == 3 && activeLine) ? 4 : syncObjectMap;
			if (useStrips)
			{
				byte[] array2 = new byte[num];
				byte[] array3 = (output as PdfImageStream).Strips[0];
				if (activeLine)
				{
					double val = 0.0;
					double val2 = 0.0;
					double val3 = 0.0;
					double[] array4 = new double[4];
					byte b = 0;
					byte b2 = 0;
					byte b3 = 0;
					for (int i = 0; i < childColor * lastKeywords; i++)
					{
						CloseFunction(array2, 0);
						// Scales bytes to 0..1 for ConvertCmykToRgb and back to bytes with
						// rounding, e.g. 0.5 → 128.
						array4[0] = (double)array2[0] / 255.0;
						array4[1] = (double)array2[1] / 255.0;
						array4[2] = (double)array2[2] / 255.0;
						array4[3] = (double)array2[3] / 255.0;
						PdfColorUtility.ConvertCmykToRgb(array4, 0, ref val, ref val2, ref val3);
						b = (byte)(val * 255.0 + 0.5);
						b2 = (byte)(val2 * 255.0 + 0.5);
						b3 = (byte)(val3 * 255.0 + 0.5);
						array3[3 * i] = b;
						array3[3 * i + 1] = b2;
						array3[3 * i + 2] = b3;
					}
				}
				else
				{
					for (int j = 0; j < childColor * lastKeywords; j++)
					{
						CloseFunction(array2, 0);
						array3[3 * j] = array2[0];
						array3[3 * j + 1] = array2[1];
						array3[3 * j + 2] = array2[2];
					}
				}
				return;
			}
			byte[] array5 = new byte[num * childColor];
			for (int i = 0; i < lastKeywords; i++)
			{
				int num2 = 0;
				for (int j = 0; j < childColor; j++)
				{
					CloseFunction(array5, num2);
					num2 += num;
				}
				output.Write(array5, 0, array5.Length);
			}
		}

		/// <summary>
		/// Drops the sample buffers; the parsed tables and counters stay set.
		/// </summary>
		internal void QuoteSymbol()
		{
			for (int i = 0; i < 4; i++)
			{
				for (int j = 0; j < 32; j++)
				{
					sessionDisposed[i][j] = null;
				}
				logCollection[i] = null;
			}
		}

		/// <summary>
		/// Returns the next single sample, cycling component, then column, then row, or -1 once all
		/// rows are read or a later MCU row fails to decode.
		/// </summary>
		internal int ShowProcess()
		{
			if (childLock >= lastKeywords)
			{
				return -1;
			}
			int result;
			if (handlerHeader || !timerID)
			{
				// Planes are stored row-major with the padded width messageToken as stride.
				result = logCollection[userDataHeader][childLock * messageToken + childHandler];
				userDataHeader++;
				if (userDataHeader == syncObjectMap)
				{
					userDataHeader = 0;
					childHandler++;
					if (childHandler == childColor)
					{
						childHandler = 0;
						childLock++;
					}
				}
			}
			else
			{
				// The buffered MCU row is used up, so the next one is decoded before reading.
				if (windowHandle >= reasonHeader)
				{
					if (!ToggleStream())
					{
						childLock = lastKeywords;
						return -1;
					}
					userDataHeader = 0;
					childHandler = 0;
					windowHandle = 0;
				}
				result = sessionDisposed[userDataHeader][windowHandle][childHandler];
				userDataHeader++;
				if (userDataHeader == syncObjectMap)
				{
					userDataHeader = 0;
					childHandler++;
					if (childHandler == childColor)
					{
						childHandler = 0;
						childLock++;
						windowHandle++;
						// After the last row the next marker is consumed; its result is not
						// checked.
						if (childLock == lastKeywords)
						{
							SearchTextFile();
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Copies all components of the next pixel into pixel starting at offset and advances one
		/// column; it does nothing after the last row. The caller's buffer must hold syncObjectMap
		/// bytes from offset.
		/// </summary>
		internal void CloseFunction(byte[] pixel, int offset)
		{
			if (childLock >= lastKeywords)
			{
				return;
			}
			if (handlerHeader || !timerID)
			{
				for (int i = 0; i < syncObjectMap; i++)
				{
					// The cast keeps the low eight bits; sample values are already clamped to
					// 0..255.
					pixel[i + offset] = (byte)logCollection[i][childLock * messageToken + childHandler];
				}
				userDataHeader = 0;
				childHandler++;
				if (childHandler == childColor)
				{
					childHandler = 0;
					childLock++;
				}
			}
			else
			{
				if (windowHandle >= reasonHeader)
				{
					if (!ToggleStream())
					{
						childLock = lastKeywords;
						return;
					}
					userDataHeader = 0;
					childHandler = 0;
					windowHandle = 0;
				}
				for (int i = 0; i < syncObjectMap; i++)
				{
					pixel[i + offset] = (byte)sessionDisposed[i][windowHandle][childHandler];
				}
				userDataHeader = 0;
				childHandler++;
				if (childHandler == childColor)
				{
					childHandler = 0;
					childLock++;
					windowHandle++;
					if (childLock == lastKeywords)
					{
						SearchTextFile();
					}
				}
			}
		}

		/// <summary>
		/// Returns the current sample without moving the column or row cursor, decoding a new MCU
		/// row first if needed; -1 when past the end.
		/// </summary>
		private int ViewCommand()
		{
			if (childLock >= lastKeywords)
			{
				return -1;
			}
			if (handlerHeader || !timerID)
			{
				return logCollection[userDataHeader][childLock * messageToken + childHandler];
			}
			if (windowHandle >= reasonHeader)
			{
				if (!ToggleStream())
				{
					childLock = lastKeywords;
					return -1;
				}
				userDataHeader = 0;
				childHandler = 0;
				windowHandle = 0;
			}
			return sessionDisposed[userDataHeader][windowHandle][childHandler];
		}

		/// <summary>
		/// Resets state at the start of a scan or after a restart marker: drops buffered bits,
		/// refills the restart countdown, zeroes every component's DC predictor and clears the
		/// pending end-of-band run.
		/// </summary>
		private void ToggleActivity()
		{
			childCategory = 0;
			currentKeywords = rootUserData;
			for (int i = 0; i < syncObjectMap; i++)
			{
				outputInstance[i].messageToken = 0;
			}
			userDataCollection = 0;
		}

		/// <summary>
		/// Decodes one MCU row into sessionDisposed for a baseline interleaved scan, upsampling
		/// each component to the MCU grid and applying the colour transform; returns false on a bad
		/// restart marker or bad code.
		/// </summary>
		private bool ToggleStream()
		{
			int[] array = new int[64];
			int[] array2 = new int[64];
			for (int i = 0; i < childColor; i += uriMap)
			{
				// With a restart interval set, the countdown reaching zero means a restart marker
				// must come next, and it must be the expected one in the 208..215 cycle.
				if (rootUserData > 0 && currentKeywords == 0)
				{
					if (JoinImage() != nameSet)
					{
						return false;
					}
					int num = nameSet + 1;
					nameSet = num;
					if (num == 216)
					{
						nameSet = 208;
					}
					ToggleActivity();
				}
				for (int j = 0; j < syncObjectMap; j++)
				{
					int horizontal = outputInstance[j].timerID;
					int vertical = outputInstance[j].uriMap;
					// num2 and num3 are the pixel size of one block after upsampling; num4 and
					// num5 are the repeat factors: e.g. largest factor 2 and component factor 1
					// give num2 = 16, num4 = 2.
					int num2 = this.uriMap / horizontal;
					int num3 = reasonHeader / vertical;
					int num4 = num2 / 8;
					int num5 = num3 / 8;
					for (int k = 0; k < reasonHeader; k += num3)
					{
						for (int l = 0; l < this.uriMap; l += num2)
						{
							// DC and AC tables are chosen by the selectors from the scan header;
							// the component's DC predictor is updated by reference.
							if (!FormatOptions(uriHeader[variableInstance.uriMap[j]], rootGenerator[variableInstance.reasonHeader[j]], ref outputInstance[j].messageToken, array))
							{
								return false;
							}
							AddQueue(urlList[outputInstance[j].reasonHeader], array, array2);
							// Fast path for unscaled blocks, copying eight samples per row.
							if (num4 == 1 && num5 == 1)
							{
								int index = 0;
								int num6 = 0;
								while (index < 8)
								{
									int[] array3 = sessionDisposed[j][k + index];
									array3[i + l] = array2[num6];
									array3[i + l + 1] = array2[num6 + 1];
									array3[i + l + 2] = array2[num6 + 2];
									array3[i + l + 3] = array2[num6 + 3];
									array3[i + l + 4] = array2[num6 + 4];
									array3[i + l + 5] = array2[num6 + 5];
									array3[i + l + 6] = array2[num6 + 6];
									array3[i + l + 7] = array2[num6 + 7];
									index++;
									num6 += 8;
								}
							}
							else if (num4 == 2 && num5 == 2)
							{
								int index = 0;
								int num6 = 0;
								while (index < 16)
								{
									int[] array3 = sessionDisposed[j][k + index];
									int[] array4 = sessionDisposed[j][k + index + 1];
									array3[i + l + 1] = (array3[i + l] = (array4[i + l] = (array4[i + l + 1] = array2[num6])));
									array3[i + l + 3] = (array3[i + l + 2] = (array4[i + l + 2] = (array4[i + l + 3] = array2[num6 + 1])));
									array3[i + l + 5] = (array3[i + l + 4] = (array4[i + l + 4] = (array4[i + l + 5] = array2[num6 + 2])));
									array3[i + l + 7] = (array3[i + l + 6] = (array4[i + l + 6] = (array4[i + l + 7] = array2[num6 + 3])));
									array3[i + l + 9] = (array3[i + l + 8] = (array4[i + l + 8] = (array4[i + l + 9] = array2[num6 + 4])));
									array3[i + l + 11] = (array3[i + l + 10] = (array4[i + l + 10] = (array4[i + l + 11] = array2[num6 + 5])));
									array3[i + l + 13] = (array3[i + l + 12] = (array4[i + l + 12] = (array4[i + l + 13] = array2[num6 + 6])));
									array3[i + l + 15] = (array3[i + l + 14] = (array4[i + l + 14] = (array4[i + l + 15] = array2[num6 + 7])));
									index += 2;
									num6 += 8;
								}
							}
							else
							{
								int num6 = 0;
								int index = 0;
								int num7 = 0;
								while (index < 8)
								{
									int m = 0;
									int num8 = 0;
									while (m < 8)
									{
										for (int n = 0; n < num5; n++)
										{
											for (int num9 = 0; num9 < num4; num9++)
											{
												// General case: each sample is repeated num4 times
												// across and num5 times down.
												sessionDisposed[j][k + num7 + n][i + l + num8 + num9] = array2[num6];
											}
										}
										num6++;
										m++;
										num8 += num4;
									}
									index++;
									num7 += num5;
								}
							}
						}
					}
				}
				currentKeywords--;
				// Converts only the columns just decoded (i to i + uriMap) over all MCU rows,
				// using fixed-point weights scaled by 65536 with 32768 added for rounding, then
				// clamps through propStoreLength. E.g. num10 = 100 with both others 128 stays 100
				// on all three channels.
				if (currentLine != 0)
				{
					if (syncObjectMap == 3)
					{
						for (int j = 0; j < reasonHeader; j++)
						{
							for (int k = 0; k < this.uriMap; k++)
							{
								int num10 = sessionDisposed[0][j][i + k];
								int num11 = sessionDisposed[1][j][i + k] - 128;
								int num12 = sessionDisposed[2][j][i + k] - 128;
								int num13 = (num10 << 16) + 91881 * num12 + 32768 >> 16;
								sessionDisposed[0][j][i + k] = propStoreLength[256 + num13];
								num13 = (num10 << 16) + -22553 * num11 + -46802 * num12 + 32768 >> 16;
								sessionDisposed[1][j][i + k] = propStoreLength[256 + num13];
								num13 = (num10 << 16) + 116130 * num11 + 32768 >> 16;
								sessionDisposed[2][j][i + k] = propStoreLength[256 + num13];
							}
						}
					}
					else if (syncObjectMap == 4)
					{
						for (int j = 0; j < reasonHeader; j++)
						{
							for (int k = 0; k < this.uriMap; k++)
							{
								int num10 = sessionDisposed[0][j][i + k];
								int num11 = sessionDisposed[1][j][i + k] - 128;
								int num12 = sessionDisposed[2][j][i + k] - 128;
								int num13 = (num10 << 16) + 91881 * num12 + 32768 >> 16;
								sessionDisposed[0][j][i + k] = 255 - propStoreLength[256 + num13];
								num13 = (num10 << 16) + -22553 * num11 + -46802 * num12 + 32768 >> 16;
								sessionDisposed[1][j][i + k] = 255 - propStoreLength[256 + num13];
								num13 = (num10 << 16) + 116130 * num11 + 32768 >> 16;
								sessionDisposed[2][j][i + k] = 255 - propStoreLength[256 + num13];
							}
						}
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Decodes one scan into the whole-image coefficient planes. Returns early, without
		/// reporting, on a bad restart marker or bad code, leaving the rest of the scan undecoded.
		/// </summary>
		private void EditAssistant()
		{
			int[] array = new int[64];
			int num;
			int num2;
			int num3;
			// A scan with one component walks that component's blocks one at a time; a
			// multi-component scan walks whole MCUs.
			if (variableInstance.timerID == 1)
			{
				for (num = 0; num < syncObjectMap && !variableInstance.handlerHeader[num]; num++)
				{
				}
				num2 = uriMap / outputInstance[num].timerID;
				num3 = reasonHeader / outputInstance[num].uriMap;
			}
			else
			{
				num2 = uriMap;
				num3 = reasonHeader;
			}
			for (int k = 0; k < lastKeywords; k += num3)
			{
				for (int l = 0; l < childColor; l += num2)
				{
					if (rootUserData > 0 && currentKeywords == 0)
					{
						if (JoinImage() != nameSet)
						{
							return;
						}
						int num5 = nameSet + 1;
						nameSet = num5;
						if (num5 == 216)
						{
							nameSet = 208;
						}
						ToggleActivity();
					}
					for (num = 0; num < syncObjectMap; num++)
					{
						if (variableInstance.handlerHeader[num])
						{
							int horizontal = outputInstance[num].timerID;
							int vertical = outputInstance[num].uriMap;
							int num6 = this.uriMap / horizontal;
							int num7 = reasonHeader / vertical;
							// Each block is kept at its upsampled position: eight consecutive
							// columns, with rows num8 apart, which is the layout OrderView reads
							// back.
							int num8 = num7 / 8;
							for (int i = 0; i < num3; i += num7)
							{
								for (int j = 0; j < num2; j += num6)
								{
									int[] array2 = logCollection[num];
									int num9 = (k + i) * messageToken + (l + j);
									int index = 0;
									int num10 = 0;
									while (index < 8)
									{
										array[num10] = array2[num9];
										array[num10 + 1] = array2[num9 + 1];
										array[num10 + 2] = array2[num9 + 2];
										array[num10 + 3] = array2[num9 + 3];
										array[num10 + 4] = array2[num9 + 4];
										array[num10 + 5] = array2[num9 + 5];
										array[num10 + 6] = array2[num9 + 6];
										array[num10 + 7] = array2[num9 + 7];
										num9 += messageToken * num8;
										index++;
										num10 += 8;
									}
									// Progressive data goes through RemoveServer, which adds to
									// what earlier scans stored; sequential data goes through
									// FormatOptions, which overwrites.
									if (handlerHeader)
									{
										if (!RemoveServer(uriHeader[variableInstance.uriMap[num]], rootGenerator[variableInstance.reasonHeader[num]], ref outputInstance[num].messageToken, array))
										{
											return;
										}
									}
									else if (!FormatOptions(uriHeader[variableInstance.uriMap[num]], rootGenerator[variableInstance.reasonHeader[num]], ref outputInstance[num].messageToken, array))
									{
										return;
									}
									array2 = logCollection[num];
									num9 = (k + i) * messageToken + (l + j);
									index = 0;
									num10 = 0;
									while (index < 8)
									{
										array2[num9] = array[num10];
										array2[num9 + 1] = array[num10 + 1];
										array2[num9 + 2] = array[num10 + 2];
										array2[num9 + 3] = array[num10 + 3];
										array2[num9 + 4] = array[num10 + 4];
										array2[num9 + 5] = array[num10 + 5];
										array2[num9 + 6] = array[num10 + 6];
										array2[num9 + 7] = array[num10 + 7];
										num9 += messageToken * num8;
										index++;
										num10 += 8;
									}
								}
							}
						}
					}
					currentKeywords--;
				}
			}
		}

		/// <summary>
		/// Decodes one baseline block into block in natural order and returns false on a bad code.
		/// The DC value is the decoded difference added to eobrun, the component's running
		/// predictor.
		/// </summary>
		private bool FormatOptions(GroupTree dht, GroupTree dhtHighDC, ref int eobrun, int[] block)
		{
			int num = ShowNode(dht);
			if (num == 9999)
			{
				return false;
			}
			int num3;
			if (num > 0)
			{
				// DetachIcon turns category bits into a signed value: e.g. category 3 with bits
				// 010 gives 2 - 7 = -5.
				int num2 = DetachIcon(num);
				if (num2 == 9999)
				{
					return false;
				}
				num3 = num2;
			}
			else
			{
				num3 = 0;
			}
			block[0] = (eobrun += num3);
			for (int j = 1; j < 64; j++)
			{
				block[j] = 0;
			}
			int position = 1;
			while (position < 64)
			{
				int num4 = 0;
				int num2 = ShowNode(dhtHighDC);
				// Symbol 240 stands for 16 zeros; up to three are gathered here before one symbol
				// is decoded normally.
				while (num2 == 240 && num4 < 48)
				{
					num4 += 16;
					num2 = ShowNode(dhtHighDC);
				}
				if (num2 == 9999)
				{
					return false;
				}
				// Symbol 0 ends the block with the remaining coefficients left zero.
				if (num2 == 0)
				{
					break;
				}
				// High nibble is the zero run and low nibble the bit count: e.g. 0x23 skips two
				// positions, then reads a 3-bit value.
				num4 += ((num2 >> 4) & 15);
				num = (num2 & 15);
				num3 = DetachIcon(num);
				if (num3 == 9999)
				{
					return false;
				}
				position += num4;
				// A run reaching past position 63 stores nothing.
				if (position < 64)
				{
					int num5 = nodeHeader[position++];
					block[num5] = num3;
				}
			}
			return true;
		}

		/// <summary>
		/// Decodes one progressive block into block, adding to coefficients stored by earlier
		/// scans; eobrun is the component's DC predictor and userDataCollection carries end-of-band
		/// runs across blocks. The scan's coefficient range, approximation nibbles and shift come
		/// from ViewProcess.
		/// </summary>
		private bool RemoveServer(GroupTree dht, GroupTree dhtHighDC, ref int eobrun, int[] block)
		{
			int num = variableInstance.messageToken;
			// A scan starting at index 0 covers DC: the first pass decodes a difference against
			// the predictor, a later pass adds one bit, both shifted by the low nibble.
			if (num == 0)
			{
				if (variableInstance.outputInstance == 0)
				{
					int num2 = ShowNode(dht);
					if (num2 == 9999)
					{
						return false;
					}
					int num4;
					if (num2 > 0)
					{
						int num3 = DetachIcon(num2);
						if (num3 == 9999)
						{
							return false;
						}
						num4 = num3;
					}
					else
					{
						num4 = 0;
					}
					block[0] += (eobrun += num4) << variableInstance.variableInstance;
				}
				else
				{
					int num5 = RemoveContext();
					if (num5 == 9999)
					{
						return false;
					}
					block[0] += num5 << variableInstance.variableInstance;
				}
				// AC coding below starts at index 1 when this scan included DC.
				num++;
			}
			// A DC-only scan stops here.
			if (variableInstance.firstVersion == 0)
			{
				return true;
			}
			// Inside an end-of-band run this block gets no new coefficients; each nonzero one
			// within the range reads one correction bit that moves it away from zero by 1 <<
			// shift, and the run shrinks by one.
			if (userDataCollection > 0)
			{
				while (num <= variableInstance.firstVersion)
				{
					int num6 = nodeHeader[num++];
					if (block[num6] != 0)
					{
						int num5 = RemoveContext();
						switch (num5)
						{
						case -1:
							return false;
						case 1:
							block[num6] += block[num6] > 0 ? 1 << variableInstance.variableInstance : -(1 << variableInstance.variableInstance);
							break;
						}
					}
				}
				userDataCollection--;
				return true;
			}
			while (num <= variableInstance.firstVersion)
			{
				int num10 = ShowNode(dhtHighDC);
				if (num10 == 9999)
				{
					return false;
				}
				// Symbol 240 skips 16 zero coefficients and refines the nonzero ones met on the
				// way.
				if (num10 == 240)
				{
					int i = 0;
					while (i < 16)
					{
						int num6 = nodeHeader[num++ % nodeHeader.Length];
						if (block[num6] == 0)
						{
							i++;
						}
						else
						{
							int num5 = RemoveContext();
							switch (num5)
							{
							case -1:
								return false;
							case 1:
								block[num6] += block[num6] > 0 ? 1 << variableInstance.variableInstance : -(1 << variableInstance.variableInstance);
								break;
							}
						}
					}
				}
				else
				{
					// A zero low nibble starts an end-of-band run of 2^r plus r extra bits: e.g.
					// 0x20 with bits 11 gives 3 + 4 = 7 blocks, this one included.
					if ((num10 & 15) == 0)
					{
						int num9 = num10 >> 4;
						userDataCollection = 0;
						for (int j = 0; j < num9; j++)
						{
							int num5 = RemoveContext();
							if (num5 == -1)
							{
								return false;
							}
							userDataCollection = (userDataCollection << 1 | num5);
						}
						userDataCollection += 1 << num9;
						while (num <= variableInstance.firstVersion)
						{
							int num11 = nodeHeader[num++];
							if (block[num11] != 0)
							{
								int num5 = RemoveContext();
								switch (num5)
								{
								case -1:
									return false;
								case 1:
									block[num11] += block[num11] > 0 ? 1 << variableInstance.variableInstance : -(1 << variableInstance.variableInstance);
									break;
								}
							}
						}
						userDataCollection--;
						return true;
					}
					// Otherwise a new coefficient of bit count num3 lands after num4 zero
					// positions, with nonzero ones refined but not counted.
					int num4 = (num10 >> 4) & 15;
					int num3 = num10 & 15;
					int num7 = DetachIcon(num3);
					if (num7 == 9999)
					{
						return false;
					}
					int num6;
					int num8 = 0;
					do
					{
						num6 = nodeHeader[num++ % nodeHeader.Length];
						while (block[num6] != 0)
						{
							int num5 = RemoveContext();
							if (num5 == -1)
							{
								return false;
							}
							if (num5 == 1)
							{
								block[num6] += block[num6] > 0 ? 1 << variableInstance.variableInstance : -(1 << variableInstance.variableInstance);
							}
							num6 = nodeHeader[num++ % nodeHeader.Length];
						}
						num8++;
					}
					while (num8 <= num4);
					// The new value is stored at the first zero position after the run, shifted by
					// the scan's shift.
					block[num6] = num7 << variableInstance.variableInstance;
				}
			}
			return true;
		}

		/// <summary>
		/// Turns the whole-image coefficient planes into pixels once all scans are decoded:
		/// dequantises and inverse-transforms every block in place, upsamples it over its region,
		/// then applies the colour transform MCU by MCU. The data must use the block layout that
		/// EditAssistant wrote.
		/// </summary>
		private void OrderView()
		{
			int[] array = new int[64];
			int[] array2 = new int[64];
			for (int i = 0; i < firstVersion; i += reasonHeader)
			{
				for (int j = 0; j < messageToken; j += uriMap)
				{
					for (int k = 0; k < syncObjectMap; k++)
					{
						short[] array3 = urlList[outputInstance[k].reasonHeader];
						int horizontal = outputInstance[k].timerID;
						int vertical = outputInstance[k].uriMap;
						int num = this.uriMap / horizontal;
						int num2 = reasonHeader / vertical;
						int num3 = num / 8;
						int num4 = num2 / 8;
						for (int l = 0; l < reasonHeader; l += num2)
						{
							for (int m = 0; m < this.uriMap; m += num)
							{
								int[] array4 = logCollection[k];
								int num5 = (i + l) * messageToken + (j + m);
								int index = 0;
								int num6 = 0;
								while (index < 8)
								{
									array[num6] = array4[num5];
									array[num6 + 1] = array4[num5 + 1];
									array[num6 + 2] = array4[num5 + 2];
									array[num6 + 3] = array4[num5 + 3];
									array[num6 + 4] = array4[num5 + 4];
									array[num6 + 5] = array4[num5 + 5];
									array[num6 + 6] = array4[num5 + 6];
									array[num6 + 7] = array4[num5 + 7];
									num5 += messageToken * num4;
									index++;
									num6 += 8;
								}
								// The quantisation table comes from the component's index in the
								// frame header.
								AddQueue(array3, array, array2);
								array4 = logCollection[k];
								num5 = (i + l) * messageToken + (j + m);
								if (num3 == 1 && num4 == 1)
								{
									index = 0;
									num6 = 0;
									while (index < 8)
									{
										// The mask keeps the low eight bits; AddQueue already
										// clamps to 0..255.
										array4[num5] = (array2[num6] & 255);
										array4[num5 + 1] = (array2[num6 + 1] & 255);
										array4[num5 + 2] = (array2[num6 + 2] & 255);
										array4[num5 + 3] = (array2[num6 + 3] & 255);
										array4[num5 + 4] = (array2[num6 + 4] & 255);
										array4[num5 + 5] = (array2[num6 + 5] & 255);
										array4[num5 + 6] = (array2[num6 + 6] & 255);
										array4[num5 + 7] = (array2[num6 + 7] & 255);
										num5 += messageToken;
										index++;
										num6 += 8;
									}
								}
								else if (num3 == 2 && num4 == 2)
								{
									// For 2x2 scaling num7 points one plane row below num5, so
									// every sample fills a 2x2 square.
									int num7 = num5 + messageToken;
									index = 0;
									num6 = 0;
									while (index < 16)
									{
										array4[num5] = (array4[num5 + 1] = (array4[num7] = (array4[num7 + 1] = (array2[num6] & 255))));
										array4[num5 + 2] = (array4[num5 + 3] = (array4[num7 + 2] = (array4[num7 + 3] = (array2[num6 + 1] & 255))));
										array4[num5 + 4] = (array4[num5 + 5] = (array4[num7 + 4] = (array4[num7 + 5] = (array2[num6 + 2] & 255))));
										array4[num5 + 6] = (array4[num5 + 7] = (array4[num7 + 6] = (array4[num7 + 7] = (array2[num6 + 3] & 255))));
										array4[num5 + 8] = (array4[num5 + 9] = (array4[num7 + 8] = (array4[num7 + 9] = (array2[num6 + 4] & 255))));
										array4[num5 + 10] = (array4[num5 + 11] = (array4[num7 + 10] = (array4[num7 + 11] = (array2[num6 + 5] & 255))));
										array4[num5 + 12] = (array4[num5 + 13] = (array4[num7 + 12] = (array4[num7 + 13] = (array2[num6 + 6] & 255))));
										array4[num5 + 14] = (array4[num5 + 15] = (array4[num7 + 14] = (array4[num7 + 15] = (array2[num6 + 7] & 255))));
										num5 += messageToken * 2;
										num7 += messageToken * 2;
										index += 2;
										num6 += 8;
									}
								}
								else
								{
									num6 = 0;
									index = 0;
									int num8 = 0;
									while (index < 8)
									{
										int n = 0;
										int num9 = 0;
										while (n < 8)
										{
											int num10 = (num5 + num9);
											for (int num11 = 0; num11 < num4; num11++)
											{
												for (int num12 = 0; num12 < num3; num12++)
												{
													array4[num10 + num12] = (array2[num6] & 255);
												}
												num10 += messageToken;
											}
											num6++;
											n++;
											num9 += num3;
										}
										num5 += messageToken * num4;
										index++;
										num8 += num4;
									}
								}
							}
						}
					}
					// Same fixed-point conversion as ToggleStream, applied to the MCU's columns
					// over its reasonHeader rows.
					if (currentLine != 0)
					{
						if (syncObjectMap == 3)
						{
							for (int l = 0; l < reasonHeader; l++)
							{
								int[] array5 = logCollection[0];
								int num13 = (i + l) * messageToken + j;
								int[] array4 = logCollection[1];
								int num14 = (i + l) * messageToken + j;
								int[] array6 = logCollection[2];
								int num15 = (i + l) * messageToken + j;
								for (int m = 0; m < this.uriMap; m++)
								{
									int num16 = array5[num13];
									int num17 = array4[num14] - 128;
									int num18 = array6[num15] - 128;
									int num19 = (num16 << 16) + 91881 * num18 + 32768 >> 16;
									array5[num13++] = propStoreLength[256 + num19];
									num19 = (num16 << 16) + -22553 * num17 + -46802 * num18 + 32768 >> 16;
									array4[num14++] = propStoreLength[256 + num19];
									num19 = (num16 << 16) + 116130 * num17 + 32768 >> 16;
									array6[num15++] = propStoreLength[256 + num19];
								}
							}
						}
						else if (syncObjectMap == 4)
						{
							for (int l = 0; l < reasonHeader; l++)
							{
								int[] array5 = logCollection[0];
								int num20 = (i + l) * messageToken + j;
								int[] array4 = logCollection[1];
								int num21 = (i + l) * messageToken + j;
								int[] array6 = logCollection[2];
								int num22 = (i + l) * messageToken + j;
								for (int m = 0; m < this.uriMap; m++)
								{
									int num23 = array5[num20];
									int num24 = array4[num21] - 128;
									int num25 = array6[num22] - 128;
									int num26 = (num23 << 16) + 91881 * num25 + 32768 >> 16;
									array5[num20++] = 255 - propStoreLength[256 + num26];
									num26 = (num23 << 16) + -22553 * num24 + -46802 * num25 + 32768 >> 16;
									array4[num21++] = 255 - propStoreLength[256 + num26];
									num26 = (num23 << 16) + 116130 * num24 + 32768 >> 16;
									array6[num22++] = 255 - propStoreLength[256 + num26];
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Dequantises src in place with qt, whose entries share the block layout used in
		/// FormatOptions, then runs a two-pass integer inverse transform (rows, then columns) and
		/// writes clamped 8-bit samples to dest. src is overwritten.
		/// </summary>
		private void AddQueue(short[] qt, int[] src, int[] dest)
		{
			for (int i = 0; i < 64; i++)
			{
				src[i] *= qt[i];
			}
			for (int i = 0; i < 64; i += 8)
			{
				// A row with only its first coefficient nonzero is constant, so one scaled value
				// fills it without the full butterfly.
				if (src[i + 1] == 0 && src[i + 2] == 0 && src[i + 3] == 0 && src[i + 4] == 0 && src[i + 5] == 0 && src[i + 6] == 0 && src[i + 7] == 0)
				{
					int num = 5793 * src[i] + 512 >> 10;
					src[i] = (src[i + 1] = (src[i + 2] = (src[i + 3] = (src[i + 4] = (src[i + 5] = (src[i + 6] = (src[i + 7] = num)))))));
				}
				else
				{
					// Row pass: weights are fixed-point, with rounding terms added before each
					// shift, and the halving steps keep the range bounded.
					int num = 5793 * src[i] + 128 >> 8;
					int num2 = 5793 * src[i + 4] + 128 >> 8;
					int num3 = src[i + 2];
					int num4 = src[i + 6];
					int num5 = 2896 * (src[i + 1] - src[i + 7]) + 128 >> 8;
					int num6 = 2896 * (src[i + 1] + src[i + 7]) + 128 >> 8;
					int num7 = src[i + 3] << 4;
					int num8 = src[i + 5] << 4;
					int num9 = num - num2 + 1 >> 1;
					num = num + num2 + 1 >> 1;
					num2 = num9;
					num9 = (num3 * 3784 + num4 * 1567 + 128 >> 8);
					num3 = (num3 * 1567 - num4 * 3784 + 128 >> 8);
					num4 = num9;
					num9 = num5 - num8 + 1 >> 1;
					num5 = num5 + num8 + 1 >> 1;
					num8 = num9;
					num9 = num6 + num7 + 1 >> 1;
					num7 = num6 - num7 + 1 >> 1;
					num6 = num9;
					num9 = num - num4 + 1 >> 1;
					num = num + num4 + 1 >> 1;
					num4 = num9;
					num9 = num2 - num3 + 1 >> 1;
					num2 = num2 + num3 + 1 >> 1;
					num3 = num9;
					num9 = (num5 * 2276 + num6 * 3406 + 2048 >> 12);
					num5 = (num5 * 3406 - num6 * 2276 + 2048 >> 12);
					num6 = num9;
					num9 = (num7 * 799 + num8 * 4017 + 2048 >> 12);
					num7 = (num7 * 4017 - num8 * 799 + 2048 >> 12);
					num8 = num9;
					src[i] = num + num6;
					src[i + 7] = num - num6;
					src[i + 1] = num2 + num8;
					src[i + 6] = num2 - num8;
					src[i + 2] = num3 + num7;
					src[i + 5] = num3 - num7;
					src[i + 3] = num4 + num5;
					src[i + 4] = num4 - num5;
				}
			}
			for (int i = 0; i < 8; i++)
			{
				// Column pass, with the same shortcut for columns whose lower seven entries are
				// zero.
				if (src[i + 8] == 0 && src[i + 16] == 0 && src[i + 24] == 0 && src[i + 32] == 0 && src[i + 40] == 0 && src[i + 48] == 0 && src[i + 56] == 0)
				{
					int num = 5793 * src[i] + 8192 >> 14;
					src[i] = (src[i + 8] = (src[i + 16] = (src[i + 24] = (src[i + 32] = (src[i + 40] = (src[i + 48] = (src[i + 56] = num)))))));
				}
				else
				{
					int num = 5793 * src[i] + 2048 >> 12;
					int num2 = 5793 * src[i + 32] + 2048 >> 12;
					int num3 = src[i + 16];
					int num4 = src[i + 48];
					int num5 = 2896 * (src[i + 8] - src[i + 56]) + 2048 >> 12;
					int num6 = 2896 * (src[i + 8] + src[i + 56]) + 2048 >> 12;
					int num7 = src[i + 24];
					int num8 = src[i + 40];
					int num9 = num - num2 + 1 >> 1;
					num = num + num2 + 1 >> 1;
					num2 = num9;
					num9 = (num3 * 3784 + num4 * 1567 + 2048 >> 12);
					num3 = (num3 * 1567 - num4 * 3784 + 2048 >> 12);
					num4 = num9;
					num9 = num5 - num8 + 1 >> 1;
					num5 = num5 + num8 + 1 >> 1;
					num8 = num9;
					num9 = num6 + num7 + 1 >> 1;
					num7 = num6 - num7 + 1 >> 1;
					num6 = num9;
					num9 = num - num4 + 1 >> 1;
					num = num + num4 + 1 >> 1;
					num4 = num9;
					num9 = num2 - num3 + 1 >> 1;
					num2 = num2 + num3 + 1 >> 1;
					num3 = num9;
					num9 = (num5 * 2276 + num6 * 3406 + 2048 >> 12);
					num5 = (num5 * 3406 - num6 * 2276 + 2048 >> 12);
					num6 = num9;
					num9 = (num7 * 799 + num8 * 4017 + 2048 >> 12);
					num7 = (num7 * 4017 - num8 * 799 + 2048 >> 12);
					num8 = num9;
					src[i] = num + num6;
					src[i + 56] = num - num6;
					src[i + 8] = num2 + num8;
					src[i + 48] = num2 - num8;
					src[i + 16] = num3 + num7;
					src[i + 40] = num3 - num7;
					src[i + 24] = num4 + num5;
					src[i + 32] = num4 - num5;
				}
			}
			for (int i = 0; i < 64; i++)
			{
				// 384 is 256 + 128, so the lookup both adds the 128 offset and clamps: e.g. src 0
				// gives index 384 and sample 128. Indexes outside the table leave dest unchanged.
				int num10 = 384 + (src[i] + 8 >> 4);
				if (num10 >= 0 && num10 < propStoreLength.Length)
				{
					dest[i] = propStoreLength[num10];
				}
			}
		}

		/// <summary>
		/// Decodes one Huffman symbol bit by bit. Per code length the tree holds the first code,
		/// the code count and the offset into the symbol list; returns 9999 when no code of up to
		/// 16 bits matches or the bits run out.
		/// </summary>
		private int ShowNode(GroupTree dht)
		{
			short num = 0;
			int num2 = 0;
			do
			{
				int num3;
				if ((num3 = RemoveContext()) == -1)
				{
					break;
				}
				num = (short)((num << 1) + num3);
				num2++;
				if (num - dht.timerID[num2] < dht.uriMap[num2])
				{
					num -= dht.timerID[num2];
					return dht.reasonHeader[dht.handlerHeader[num2] + num];
				}
			}
			while (num2 < 16);
			return 9999;
		}

		/// <summary>
		/// Reads amount bits and maps them to a signed value: results below 2^(amount-1) are
		/// negative, e.g. amount 2 with bits 01 gives 1 - 3 = -2.
		/// </summary>
		private int DetachIcon(int amount)
		{
			int num = 0;
			for (int i = 0; i < amount; i++)
			{
				int num2;
				if ((num2 = RemoveContext()) == -1)
				{
					return 9999;
				}
				num = (num << 1) + num2;
			}
			if (num < 1 << amount - 1)
			{
				num -= (1 << amount) - 1;
			}
			return num;
		}

		/// <summary>
		/// Returns the next bit, most significant first, or -1 at a marker or end of stream. A 255
		/// byte counts as data only when the next non-255 byte is 0; anything else ends the bits.
		/// </summary>
		private int RemoveContext()
		{
			if (childCategory == 0)
			{
				int num;
				if ((num = DetachPackage()) == -1)
				{
					return -1;
				}
				if (num == 255)
				{
					int num2;
					do
					{
						num2 = DetachPackage();
					}
					while (num2 == 255);
					if (num2 != 0)
					{
						return -1;
					}
				}
				filterDisposed = num;
				childCategory = 8;
			}
			int result = filterDisposed >> childCategory - 1 & 1;
			childCategory--;
			return result;
		}

		/// <summary>
		/// Reads markers and handles each segment until a scan header is parsed (true) or the end
		/// marker, end of stream, an unknown marker below 224 or a handler failure is hit (false).
		/// </summary>
		internal bool BuildActivator()
		{
			int num = 0;
			bool flag = false;
			while (!flag)
			{
				num = JoinImage();
				if (num <= 196)
				{
					if (num == -1)
					{
						return false;
					}
					switch (num)
					{
						case 192:
						{
							// 192 and 193 are read by HideVector, which marks the image as
							// sequential; 194 is read by BuildMethod, which marks it progressive.
							if (HideVector())
							{
								continue;
							}
							return false;
						}
						case 193:
						{
							if (HideVector())
							{
								continue;
							}
							return false;
						}
						case 194:
						{
							if (BuildMethod())
							{
								continue;
							}
							return false;
						}
						case 196:
						{
							if (AddAddin())
							{
								continue;
							}
							return false;
						}
					}
				}
				else
				{
					switch (num)
					{
						// Marker 217 ends the image, which is how JoinForm's scan loop stops.
						case 217:
							return false;
						case 218:
						{
							if (!ViewProcess())
							{
								return false;
							}
							flag = true;
							continue;
						}
						case 219:
						{
							if (JoinActivator())
							{
								continue;
							}
							return false;
						}
						case 221:
						{
							if (SplitPartition())
							{
								continue;
							}
							return false;
						}
						case 224:
						{
							if (FindMenuItem())
							{
								continue;
							}
							return false;
						}
						case 225:
						{
							DisableDrive();
							continue;
						}
						case 238:
						{
							if (ShowOptions())
							{
								continue;
							}
							return false;
						}
						// Marker 216 has no segment body, so it is just passed.
						case 216:
							continue;
					}
				}
				// Any other marker from 224 up has its segment skipped by its 16-bit length, which
				// counts its own two bytes.
				if (num >= 224)
				{
					int num2 = AttachProject() - 2;
					for (int i = 0; i < num2; i++)
					{
						DetachPackage();
					}
				}
				else
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Reads a frame header: length, precision, rows, columns, component count, then per
		/// component its id, sampling factors and quantisation index. Requires precision 8, 1 to 4
		/// components, factors 1 to 4 and index below 4.
		/// </summary>
		private bool HideVector()
		{
			AttachProject();
			int num18 = DetachPackage();
			lastKeywords = AttachProject();
			childColor = AttachProject();
			syncObjectMap = DetachPackage();
			if (syncObjectMap <= 0 || syncObjectMap > 4)
			{
				syncObjectMap = 0;
				return false;
			}
			if (num18 != 8)
			{
				return false;
			}
			for (int i = 0; i < syncObjectMap; i++)
			{
				outputInstance[i] = new VectorSettings();
				outputInstance[i].handlerHeader = DetachPackage();
				int num2 = DetachPackage();
				outputInstance[i].timerID = (num2 >> 4 & 15);
				outputInstance[i].uriMap = (num2 & 15);
				outputInstance[i].reasonHeader = DetachPackage();
				if (outputInstance[i].timerID < 1 || outputInstance[i].timerID > 4 || outputInstance[i].uriMap < 1 || outputInstance[i].uriMap > 4 || outputInstance[i].reasonHeader < 0 || outputInstance[i].reasonHeader >= 4)
				{
					return false;
				}
			}
			handlerHeader = false;
			return true;
		}

		/// <summary>
		/// Same frame header layout as HideVector, but marks the data as progressive.
		/// </summary>
		private bool BuildMethod()
		{
			AttachProject();
			int num18 = DetachPackage();
			lastKeywords = AttachProject();
			childColor = AttachProject();
			syncObjectMap = DetachPackage();
			if (syncObjectMap <= 0 || syncObjectMap > 4)
			{
				syncObjectMap = 0;
				return false;
			}
			if (num18 != 8)
			{
				return false;
			}
			for (int i = 0; i < syncObjectMap; i++)
			{
				outputInstance[i] = new VectorSettings();
				outputInstance[i].handlerHeader = DetachPackage();
				int num2 = DetachPackage();
				outputInstance[i].timerID = (num2 >> 4 & 15);
				outputInstance[i].uriMap = (num2 & 15);
				outputInstance[i].reasonHeader = DetachPackage();
				if (outputInstance[i].timerID < 1 || outputInstance[i].timerID > 4 || outputInstance[i].uriMap < 1 || outputInstance[i].uriMap > 4 || outputInstance[i].reasonHeader < 0 || outputInstance[i].reasonHeader >= 4)
				{
					return false;
				}
			}
			handlerHeader = true;
			return true;
		}

		/// <summary>
		/// Reads a scan header: checks its length against its component count (6 + 2n bytes in
		/// all), matches each listed component by id, stores its table selectors, then reads the
		/// coefficient range and the two approximation nibbles.
		/// </summary>
		private bool ViewProcess()
		{
			int num = AttachProject();
			num -= 2;
			variableInstance.timerID = DetachPackage();
			if (variableInstance.timerID <= 0 || variableInstance.timerID > 4)
			{
				variableInstance.timerID = 0;
				return false;
			}
			num--;
			if (num != 2 * variableInstance.timerID + 3)
			{
				return false;
			}
			// A scan that lists every component is decoded by the lazy baseline path unless the
			// data is progressive.
			timerID = (variableInstance.timerID == syncObjectMap);
			for (int i = 0; i < syncObjectMap; i++)
			{
				variableInstance.handlerHeader[i] = false;
			}
			for (int i = 0; i < variableInstance.timerID; i++)
			{
				int num3 = DetachPackage();
				int num2;
				// Components are usually listed in frame order, so that position is tried first
				// before searching.
				if (num3 == outputInstance[i].handlerHeader)
				{
					num2 = i;
				}
				else
				{
					for (num2 = 0; num2 < syncObjectMap; num2++)
					{
						if (num3 == outputInstance[num2].handlerHeader)
						{
							break;
						}
					}
					if (num2 == syncObjectMap)
					{
						return false;
					}
				}
				variableInstance.handlerHeader[num2] = true;
				int num4 = DetachPackage();
				variableInstance.uriMap[num2] = (num4 >> 4 & 15);
				variableInstance.reasonHeader[num2] = (num4 & 15);
				if (variableInstance.uriMap[num2] >= 4 || variableInstance.reasonHeader[num2] >= 4)
				{
					return false;
				}
			}
			variableInstance.messageToken = DetachPackage();
			variableInstance.firstVersion = DetachPackage();
			int num5 = DetachPackage();
			variableInstance.outputInstance = (num5 >> 4 & 15);
			variableInstance.variableInstance = (num5 & 15);
			return true;
		}

		/// <summary>
		/// Reads one or more quantisation tables. A high nibble of 1 means 16-bit entries, and the
		/// low nibble selects one of four tables; entries are stored through nodeHeader, and each
		/// table uses 65 or 129 bytes of the length.
		/// </summary>
		private bool JoinActivator()
		{
			int num16 = AttachProject();
			num16 -= 2;
			while (num16 > 0)
			{
				int num17 = DetachPackage();
				int num18 = num17 >> 4 & 15;
				num17 &= 15;
				if (num18 > 1 || num17 >= 4)
				{
					return false;
				}
				if (num17 == urlHeader)
				{
					urlHeader = num17 + 1;
				}
				for (int i = 0; i < 64; i++)
				{
					if (num18 != 0)
					{
						urlList[num17][nodeHeader[i]] = (short)AttachProject();
					}
					else
					{
						urlList[num17][nodeHeader[i]] = (short)DetachPackage();
					}
				}
				if (num18 != 0)
				{
					num16 -= 129;
				}
				else
				{
					num16 -= 65;
				}
			}
			return true;
		}

		/// <summary>
		/// Reads Huffman tables. Bit 16 of the class byte picks the AC set and otherwise the DC
		/// set; the low nibble picks one of four tables. Then 16 code-length counts build the
		/// canonical code starts, followed by the symbols.
		/// </summary>
		private bool AddAddin()
		{
			int num16 = AttachProject();
			num16 -= 2;
			while (num16 > 0)
			{
				int num17 = DetachPackage();
				num16--;
				if ((num17 & 15) >= 4)
				{
					return false;
				}
				GroupTree groupTree;
				if ((num17 & 16) != 0)
				{
					num17 &= 15;
					if (num17 >= namesMap)
					{
						namesMap = num17 + 1;
					}
					groupTree = rootGenerator[num17];
				}
				else
				{
					num17 &= 15;
					if (num17 >= firstPath)
					{
						firstPath = num17 + 1;
					}
					groupTree = uriHeader[num17];
				}
				int num18 = 0;
				short num19 = 0;
				int num4;
				for (num4 = 1; num4 <= 16; num4++)
				{
					int num2 = DetachPackage();
					groupTree.handlerHeader[num4] = num18;
					groupTree.timerID[num4] = num19;
					groupTree.uriMap[num4] = (short)num2;
					num18 += num2;
					num19 += (short)num2;
					// Codes of one length follow on from the last and are doubled for the next
					// length: e.g. two 2-bit codes, 00 and 01, make the first 3-bit code 100.
					num19 = (short)(num19 << 1);
				}
				num16 -= 16;
				for (num4 = 0; num4 < num18; num4++)
				{
					groupTree.reasonHeader[num4] = DetachPackage();
				}
				num16 -= num18;
			}
			return true;
		}

		/// <summary>
		/// Reads the restart interval in MCUs; the segment length must be exactly 4.
		/// </summary>
		private bool SplitPartition()
		{
			int num = AttachProject();
			if (num != 4)
			{
				return false;
			}
			rootUserData = AttachProject();
			return true;
		}

		/// <summary>
		/// Reads an application segment and sets rootLog when its payload starts with "JFIF" and a
		/// zero byte; the rest of the segment is skipped.
		/// </summary>
		private bool FindMenuItem()
		{
			char[] array = new char[5];
			int num = AttachProject();
			num -= 2;
			if (num >= 5)
			{
				for (int i = 0; i < 5; i++)
				{
					int num2;
					if ((num2 = DetachPackage()) == -1)
					{
						return false;
					}
					array[i] = (char)num2;
				}
				num -= 5;
				if (array[0] == 'J' && array[1] == 'F' && array[2] == 'I' && array[3] == 'F' && array[4] == '\0')
				{
					rootLog = true;
				}
			}
			while (num > 0)
			{
				if (DetachPackage() == -1)
				{
					return false;
				}
				num--;
			}
			return true;
		}

		/// <summary>
		/// Reads a segment of at least 12 payload bytes. If they contain "Adobe", the twelfth byte
		/// becomes the colour-transform flag, otherwise the flag is reset to unknown; the rest is
		/// skipped.
		/// </summary>
		private bool ShowOptions()
		{
			char[] array = new char[12];
			int num = AttachProject();
			if (num < 14)
			{
				return false;
			}
			for (int i = 0; i < 12; i++)
			{
				int num2;
				if ((num2 = DetachPackage()) == -1)
				{
					return false;
				}
				array[i] = (char)num2;
			}
			currentLine = ((new string(array).IndexOf("Adobe", StringComparison.Ordinal) != -1) ? array[11] : -1);
			lastOutput = true;
			for (int j = 14; j < num; j++)
			{
				if (DetachPackage() == -1)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Reads an application segment and, if it carries the expected four-byte signature
		/// followed by a zero 16-bit value, parses it with FunctionSet to set optionsCache. Any
		/// parse error is swallowed, so optionsCache keeps its prior value.
		/// </summary>
		private void DisableDrive()
		{
			byte[] array = new byte[64];
			int length = PdfNumberReader.ReadUShort(rootKeywords, array) - 2;
			byte[] array2 = new byte[length];
			rootKeywords.Read(array2, 0, array2.Length);
			MemoryStream memoryStream = new MemoryStream(array2);
			memoryStream.Read(array, 0, 4);
			if (array[0] != 69 || array[1] != 120 || array[2] != 105 || array[3] != 102)
			{
				return;
			}
			if (PdfNumberReader.ReadUShort(memoryStream, array) != 0)
			{
				return;
			}
			long position = memoryStream.Position;
			try
			{
				FunctionSet functionSet = new FunctionSet();
				functionSet.GenerateIcon(memoryStream, position, false, false);
				StreamSettings streamSettings;
				if (functionSet.BatchBuildMethod[0].EditToolbar.TryGetValue(TemplateFactory.firstPath, out streamSettings))
				{
					optionsCache = (int)streamSettings.CheckBuilder;
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Consumes the marker after the last row and reports whether it is 217.
		/// </summary>
		private bool SearchTextFile()
		{
			if (JoinImage() != 217)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Scans forward to the next marker and returns its code, or -1 at end of stream. Non-255
		/// bytes are skipped, runs of 255 are fill, and a following 0 is stuffed data that does not
		/// count as a marker.
		/// </summary>
		private int JoinImage()
		{
			int num;
			while (true)
			{
				num = DetachPackage();
				if (num != 255 && num != -1)
				{
					continue;
				}
				do
				{
					num = DetachPackage();
				}
				while (num == 255);
				if (num != 0)
				{
					break;
				}
			}
			return num;
		}

		/// <summary>
		/// Reads a big-endian 16-bit value, e.g. bytes 1 and 44 give 300; -1 if either byte is
		/// missing.
		/// </summary>
		private int AttachProject()
		{
			int num;
			if ((num = DetachPackage()) == -1)
			{
				return -1;
			}
			int num2;
			if ((num2 = DetachPackage()) == -1)
			{
				return -1;
			}
			return (num << 8) + num2;
		}

		/// <summary>
		/// Every byte the decoder reads comes through here, so stream position and decoder state
		/// always move together.
		/// </summary>
		private int DetachPackage()
		{
			return rootKeywords.ReadByte();
		}

		/// <summary>
		/// True for progressive data (set by BuildMethod), false for sequential.
		/// </summary>
		private bool handlerHeader;

		/// <summary>
		/// True when the current scan lists every component.
		/// </summary>
		private bool timerID;

		/// <summary>
		/// MCU width in pixels, largest horizontal factor times 8.
		/// </summary>
		private int uriMap;

		/// <summary>
		/// MCU height in pixels, largest vertical factor times 8.
		/// </summary>
		private int reasonHeader;

		/// <summary>
		/// Padded plane width; it is also the row stride of logCollection.
		/// </summary>
		private int messageToken;

		private int firstVersion;

		/// <summary>
		/// Colour-transform flag: -1 unknown, 0 off, any other value on.
		/// </summary>
		private int currentLine;

		private bool rootLog;

		private bool lastOutput;

		private int rootUserData;

		private int urlHeader;

		private int firstPath;

		private int namesMap;

		/// <summary>
		/// Read cursor: component index within the pixel.
		/// </summary>
		private int userDataHeader;

		/// <summary>
		/// Read cursor: column.
		/// </summary>
		private int childHandler;

		/// <summary>
		/// Read cursor: row; reaching lastKeywords means the end.
		/// </summary>
		private int childLock;

		/// <summary>
		/// Row inside the buffered MCU row; reaching reasonHeader triggers the next decode.
		/// </summary>
		private int windowHandle;

		/// <summary>
		/// MCUs left before a restart marker is due.
		/// </summary>
		private int currentKeywords;

		/// <summary>
		/// Restart marker expected next, cycling 208 to 215.
		/// </summary>
		private int nameSet;

		/// <summary>
		/// Blocks left in the current end-of-band run.
		/// </summary>
		private int userDataCollection;

		/// <summary>
		/// Byte being read bit by bit; childCategory counts its unread bits.
		/// </summary>
		private int filterDisposed;

		private int childCategory;

		private Stream rootKeywords;

		private bool activeLine;

		private int parentKeywords;

		private int childColor;

		private int lastKeywords;

		private int syncObjectMap;

		private int optionsCache;

		/// <summary>
		/// Per-component frame settings: id, sampling factors, quantisation index and the running
		/// DC predictor.
		/// </summary>
		private VectorSettings[] outputInstance = new VectorSettings[4];

		private RegistryLoader variableInstance = new RegistryLoader();

		private short[][] urlList = new short[4][];

		private GroupTree[] uriHeader = new GroupTree[4];

		private GroupTree[] rootGenerator = new GroupTree[4];

		/// <summary>
		/// Baseline path buffer: [component][row in MCU row][column].
		/// </summary>
		private int[][][] sessionDisposed = new int[4][][];

		/// <summary>
		/// Whole-image planes for the progressive or non-interleaved path, holding coefficients
		/// until OrderView turns them into samples.
		/// </summary>
		private int[][] logCollection = new int[4][];

		private int[] propStoreLength = new int[768];

		/// <summary>
		/// Named copies of fixed-point weights that AddQueue and the colour conversion write out as
		/// literals.
		/// </summary>
		private const int propStoreMap = 4017;

		private const int rootSession = 799;

		private const int nameDisposed = 3406;

		private const int session = 2276;

		private const int managerPosition = 1567;

		private const int generatorPosition = 3784;

		private const int dataPosition = 5793;

		private const int firstSession = 2896;

		private const int firstFilter = 91881;

		private const int keywordsDisposed = -22553;

		private const int childMessage = -46802;

		private const int containerMap = 116130;

		private const int lockList = 256;
	}
}
