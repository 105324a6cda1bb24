/*
 * Decodes baseline and progressive JPEG data, read byte by byte from a stream, into 8-bit
 * component samples. FormatGroup must run first: ClosePackage parses marker segments up to the
 * first scan header and fills frame, table and scan state kept in fields. Baseline scans that
 * cover every component are decoded lazily, one MCU row at a time, into handlerPosition as
 * TogglePage or PublishEditor ask for samples. Other images are decoded scan by scan into
 * whole-image planes in firstAddress, then PublishDirectory transforms them in place. Both paths
 * inverse transform blocks with SortBookmark, upsample by replication and may apply a fixed-point
 * colour transform chosen by lastFilter, before RemoveOutline drains the result.
 */
namespace MivaFen.Xamarin.Mac
{
	using System;
	using System.IO;

	using MivaFen;
	using MivaFen.Core;
	using MivaFen.Services;
	using MivaFen.Graphics;

	internal class SelectionSettings {
		/// <summary>
		/// Samples per row from the frame header; zero after FormatGroup resets until a frame
		/// header is read.
		/// </summary>
		internal int CloseToolbox => versionMap;

		/// <summary>
		/// Rows from the frame header, or FormatGroup's row argument when that is zero or more.
		/// </summary>
		internal int SearchMemory => managerID;

		/// <summary>
		/// Component count from the frame header, 1 to 4 after a valid header.
		/// </summary>
		internal int LoadSelection => lockCache;

		/// <summary>
		/// Starts at 1 and changes only when NavigateImage finds its looked-up entry.
		/// </summary>
		internal int GenerateRegistry => previousLog;

		/// <summary>
		/// True once DisconnectWindow has read its segment during the last FormatGroup call.
		/// </summary>
		internal bool UnregisterDevice => userDataHeader;
		private bool activeOptions;
		private bool parentFilter;
		private int messageCount;
		private int cancelID;
		private int versionPosition;
		private int pathSet;
		/// <summary>
		/// Colour-transform mode: -1 is undecided, 0 leaves samples as decoded, and any other value
		/// applies the fixed-point transform for 3 or 4 components. FormatGroup only fills it while
		/// it is -1, so a value survives later calls; only the constructor and DisconnectWindow set
		/// it back to -1.
		/// </summary>
		private int lastFilter;
		private bool activePropStore;
		private bool userDataHeader;
		private int urlEnabled;
		private int idHandle;
		private int uriCount;
		private int parentLine;
		private int containerInstance;
		private int versionMap;
		private int managerID;
		private int lockCache;
		private int previousLog;
		private int currentWrapper;
		private int nameHeader;
		private int lastAddress;
		/// <summary>
		/// Row inside the current MCU row buffer; when it equals cancelID the buffer is used up and
		/// the next read decodes another row.
		/// </summary>
		private int currentAddress;
		/// <summary>
		/// MCUs left before the next restart marker; CopyImage reloads it from urlEnabled.
		/// </summary>
		private int colorHeader;
		/// <summary>
		/// Restart marker expected next, cycling through 208 to 215.
		/// </summary>
		private int nextTimer;
		/// <summary>
		/// Blocks still covered by an end-of-band run in progressive AC scans.
		/// </summary>
		private int logInitialized;
		/// <summary>
		/// Byte being consumed bit by bit; idDisposed counts its unread bits.
		/// </summary>
		private int pathLength;
		private int idDisposed;
		/// <summary>
		/// Fixed-point multipliers for both passes of SortBookmark, paired with the right shifts
		/// used there.
		/// </summary>
		private const int nameDisposed = 4017;
		private const int optionsHeader = 799;
		private const int dataCache = 3406;
		private const int timerPosition = 2276;
		private const int addressCollection = 1567;
		private const int containerInitialized = 3784;
		private const int manager = 5793;
		private const int reasonMap = 2896;
		/// <summary>
		/// Multipliers with 16 fractional bits for the colour transform in DisconnectAssistant and
		/// PublishDirectory.
		/// </summary>
		private const int wrapperLength = 91881;
		private const int lastData = -22553;
		private const int dataEnabled = -46802;
		private const int cancelSet = 116130;
		/// <summary>
		/// Offset into parentSyncObject, so index outputToken + x is valid for any x from -256 to
		/// 511.
		/// </summary>
		private const int outputToken = 256;
		/// <summary>
		/// Maps a position in coded coefficient order to its index in a row-major 8 by 8 block;
		/// used when storing decoded coefficients and quantization values.
		/// </summary>
		private static int[] activeFilter = { 0, 1, 8, 16, 9, 2, 3, 10, 17, 24, 32, 25, 18, 11, 4, 5,
			12, 19, 26, 33, 40, 48, 41, 34, 27, 20, 13, 6, 7, 14, 21, 28, 35, 42,
			49, 56, 57, 50, 43, 36, 29, 22, 15, 23, 30, 37, 44, 51, 58, 59, 52, 45,
			38, 31, 39, 46, 53, 60, 61, 54, 47, 55, 62, 63 };

		/// <summary>
		/// Source stream; every byte is read through GeneratePartition or NavigateImage.
		/// </summary>
		private Stream activeLock;
		/// <summary>
		/// Per-component frame data: id, horizontal and vertical sampling factors, quantization
		/// table index and running DC predictor.
		/// </summary>
		private DatabaseStack[] namesInstance = new DatabaseStack[4];
		/// <summary>
		/// Current scan header: component count, which components take part, their table selectors,
		/// band limits and bit-position fields.
		/// </summary>
		private StoreStream pathInitialized = new StoreStream();
		/// <summary>
		/// Four quantization tables of 64 entries, in row-major block order.
		/// </summary>
		private short[][] queryToken = new short[4][];
		/// <summary>
		/// Huffman tables read by ListTreeNode for DC differences here and for AC run/size symbols
		/// in currentNames, four of each.
		/// </summary>
		private PackageToken[] variableHandle = new PackageToken[4];
		private PackageToken[] currentNames = new PackageToken[4];
		/// <summary>
		/// Row-by-row path: for each component, the rows of one MCU row (at most 32), each padded
		/// to versionPosition samples.
		/// </summary>
		private int[][][] handlerPosition = new int[4][][];
		/// <summary>
		/// Whole-image path: for each component, a versionPosition by pathSet plane that holds
		/// coefficients until PublishDirectory replaces them with samples.
		/// </summary>
		private int[][] firstAddress = new int[4][];
		/// <summary>
		/// Clamp table: entries 0-255 are 0, 256-511 hold 0-255 and 512-767 are 255, so
		/// parentSyncObject[outputToken + x] clamps x to a byte.
		/// </summary>
		private int[] parentSyncObject = new int[768];
		/// <summary>
		/// Set from FormatGroup's first argument; RemoveOutline then reads four channels per pixel
		/// and converts them with PdfColorUtility.ConvertCmykToRgb.
		/// </summary>
		private bool nextFont;

		/// <summary>
		/// Keeps the stream, resets decoding state and allocates the per-component arrays; nothing
		/// is read until FormatGroup.
		/// </summary>
		internal SelectionSettings(Stream activeOptions) {
			activeLock = activeOptions;

			// -1 lets FormatGroup choose the colour-transform mode unless a segment sets it first.
			lastFilter = -1;
			this.activeOptions = parentFilter = false;
			versionMap = managerID = 0;
			previousLog = 1;
			messageCount = cancelID = 0;
			lockCache = 0;
			currentWrapper = 0;
			nameHeader = lastAddress = currentAddress = 0;
			handlerPosition[0] = new int[32][];
			handlerPosition[1] = new int[32][];
			handlerPosition[2] = new int[32][];
			handlerPosition[3] = new int[32][];
			queryToken[0] = new short[64];
			queryToken[1] = new short[64];
			queryToken[2] = new short[64];
			queryToken[3] = new short[64];
			variableHandle[0] = new PackageToken();
			variableHandle[1] = new PackageToken();
			variableHandle[2] = new PackageToken();
			variableHandle[3] = new PackageToken();
			currentNames[0] = new PackageToken();
			currentNames[1] = new PackageToken();
			currentNames[2] = new PackageToken();
			currentNames[3] = new PackageToken();
			// Row slots and planes start empty; FormatGroup allocates only those its chosen path
			// needs.
			int a = 0;

			for (; a < 4; a++) {
				for (int b = 0; b < 32; b++) {
					handlerPosition[a][b] = null;
				}
				firstAddress[a] = null;
			}

			// containerInstance is still 0 in a new object, so the table is always built; the
			// three loops fill indices 0-255, 256-511 and 512-767.
			if (containerInstance == 0) {
				a = -256;
				for (; a < 0; a++) {
					parentSyncObject[outputToken + a] = 0;
				}

				a = 0;
				for (; a < outputToken; a++) {
					parentSyncObject[outputToken + a] = a;
				}

				a = outputToken;
				for (; a < 512; a++) {
					parentSyncObject[outputToken + a] = 255;
				}

				containerInstance = 1;
			}
		}

		/// <summary>
		/// Parses headers up to the first scan and prepares decoding. On failure it returns false
		/// with lastAddress equal to managerID, so TogglePage and PublishEditor yield nothing.
		/// activeOptions goes to nextFont, parentFilter overrides the row count when zero or more,
		/// and messageCount supplies the mode for three-component images with no JFIF segment.
		/// </summary>
		internal bool FormatGroup(bool activeOptions, int parentFilter, int messageCount) {
			nextFont = activeOptions;
			// Clears per-image header state before ClosePackage refills it; lastFilter is left as
			// it is.
			this.activeOptions = this.parentFilter = false;
			versionMap = managerID = 0;
			lockCache = 0;
			idHandle = 0;
			uriCount = 0;
			parentLine = 0;
			activePropStore = false;
			userDataHeader = false;
			urlEnabled = 0;

			if (!ClosePackage()) {
				lastAddress = managerID;
				return false;
			}

			if (parentFilter >= 0) {
				managerID = parentFilter;
			}

			// A single-component image is decoded as if both sampling factors were 1, so its MCU
			// is one 8 by 8 block whatever the header says.
			if (lockCache == 1) {
				namesInstance[0].parentFilter = namesInstance[0].messageCount = 1;
			}

			// messageCount and cancelID become the largest horizontal and vertical factors, then
			// times 8 the MCU width and height; factors 2 and 1 give a 16 by 8 MCU.
			this.messageCount = namesInstance[0].parentFilter;
			cancelID = namesInstance[0].messageCount;
			int a = 1;
			for (; a < lockCache; a++) {
				if (namesInstance[a].parentFilter > this.messageCount) {
					this.messageCount = namesInstance[a].parentFilter;
				}

				if (namesInstance[a].messageCount > cancelID) {
					cancelID = namesInstance[a].messageCount;
				}
			}

			this.messageCount *= 8;
			cancelID *= 8;
			// For three components a JFIF segment forces 1, then the caller's value unless it is
			// -1, then three particular component ids select 0 and any others 1; other component
			// counts get 0.
			if (lastFilter == -1) {
				if (lockCache == 3) {
					if (activePropStore) {
						lastFilter = 1;
					} else if (messageCount != -1) {
						lastFilter = messageCount;
					} else if (namesInstance[0].activeOptions == 82 && namesInstance[1].activeOptions == 71 && namesInstance[2].activeOptions == 66)
						lastFilter = 0;
					else
						lastFilter = 1;
				} else
					lastFilter = 0;
			}

			int b;
			// Progressive frames and scans that leave out a component need whole-image planes.
			// Only baseline scans covering all components decode row by row.
			if (this.activeOptions || !this.parentFilter) {
				// Size rounded up to whole MCUs: width 100 with a 16-sample MCU gives ((100 + 15)
				// / 16) * 16 = 112.
				versionPosition = ((versionMap + this.messageCount - 1) / this.messageCount) * this.messageCount;
				pathSet = ((managerID + cancelID - 1) / cancelID) * cancelID;
				a = 0;
				for (; a < lockCache; a++) {
					firstAddress[a] = new int[versionPosition * pathSet];
				}

				bool o;
				// Each pass resets restart state, decodes the current scan into the planes and
				// reads on to the next scan header. The loop ends when ClosePackage meets the end
				// marker or fails, and PublishDirectory then transforms whatever was decoded.
				do {
					nextTimer = 208;

					CopyImage();
					RegisterMenuItem();

					o = ClosePackage();
				} while (o);

				// Planes are transformed only once every scan has added its part; the read cursor
				// then starts at the top-left.
				PublishDirectory();
				currentWrapper = 0;
				nameHeader = 0;
				lastAddress = 0;
			} else {
				// Only the width is padded; this path holds just one MCU row at a time.
				versionPosition = ((versionMap + this.messageCount - 1) / this.messageCount) * this.messageCount;
				a = 0;
				for (; a < lockCache; a++) {
					for (b = 0; b < cancelID; b++) {
						handlerPosition[a][b] = new int[versionPosition];
					}
				}

				currentWrapper = 0;
				nameHeader = 0;
				lastAddress = 0;
				// currentAddress equal to cancelID marks the buffer empty, so the first read
				// decodes the first MCU row.
				currentAddress = cancelID;
				nextTimer = 208;

				// Entropy-coded data follows the scan header directly, so restart state must be
				// ready before the first read.
				CopyImage();
			}

			return true;
		}

		/// <summary>
		/// Drains all decoded pixels through PublishEditor, so it needs a successful FormatGroup
		/// first and uses up the read cursor. With parentFilter set it fills three bytes per pixel
		/// in the first strip of the PdfImageStream; otherwise it writes rows of b bytes per pixel
		/// to the stream.
		/// </summary>
		internal void RemoveOutline(Stream activeOptions, bool parentFilter) {
			byte[] k = new byte[4];
			// Four bytes per pixel when nextFont is set on a three-component image, otherwise one
			// per component.
			int b = (lockCache == 3) && nextFont ? 4 : lockCache;
			int n;

			if (parentFilter) {
				byte[] pixels = new byte[b];
				byte[] data = (activeOptions as PdfImageStream).Strips[0];

				// Channels are scaled to 0-1, converted, then rounded back: a result of 0.5 gives
				// (byte)(127.5 + 0.5) = 128.
				if (nextFont) {
					double red = 0;
					double green = 0;
					double blue = 0;
					double[] m = new double[4];
					byte red_byte = 0;
					byte green_byte = 0;
					byte blue_byte = 0;

					for (n = 0; n < (versionMap * managerID); n++) {
						PublishEditor(pixels, 0);

						m[0] = pixels[0] / 255.0;
						m[1] = pixels[1] / 255.0;
						m[2] = pixels[2] / 255.0;
						m[3] = pixels[3] / 255.0;

						PdfColorUtility.ConvertCmykToRgb(m, 0, ref red, ref green, ref blue);
						red_byte = (byte)(red * 255.0 + 0.5);
						green_byte = (byte)(green * 255.0 + 0.5);
						blue_byte = (byte)(blue * 255.0 + 0.5);
						data[3 * n] = red_byte;
						data[3 * n + 1] = green_byte;
						data[3 * n + 2] = blue_byte;
					}
				} else {
					for (n = 0; n < (versionMap * managerID); n++) {
						PublishEditor(pixels, 0);
						data[3 * n] = pixels[0];
						data[3 * n + 1] = pixels[1];
						data[3 * n + 2] = pixels[2];
					}
				}
			} else {
				// One row buffer reused for every row; each Write sends versionMap times b bytes.
				byte[] buf = new byte[b * versionMap];
				int j, pos;

				for (j = 0; j < managerID; j++) {
					pos = 0;
					for (n = 0; n < versionMap; n++) {
						PublishEditor(buf, pos);
						pos += b;
					}

					activeOptions.Write(buf, 0, buf.Length);
				}
			}
		}

		/// <summary>
		/// Drops the sample buffers; only FormatGroup allocates them again.
		/// </summary>
		internal void ViewPackage() {
			for (int a = 0; a < 4; a++) {
				for (int b = 0; b < 32; b++) {
					handlerPosition[a][b] = null;
				}
				firstAddress[a] = null;
			}
		}

		/// <summary>
		/// Returns the next sample in component-interleaved order, advancing component, then
		/// column, then row, and -1 after the last row. In the row-by-row path it decodes a new MCU
		/// row when the buffer is used up, and after the final row it reads the end marker.
		/// </summary>
		internal int TogglePage() {
			if (lastAddress >= managerID) {
				return -1;
			}

			int a;
			int b;

			if (activeOptions || !parentFilter) {
				// Index lastAddress * versionPosition + nameHeader addresses the padded plane;
				// padding columns at or beyond versionMap are never returned.
				a = firstAddress[currentWrapper][lastAddress * versionPosition + nameHeader];
				if (++currentWrapper == lockCache) {
					currentWrapper = 0;
					if (++nameHeader == versionMap) {
						nameHeader = 0;
						lastAddress++;
					}
				}
			} else {
				if (currentAddress >= cancelID) {
					// A decode failure ends the image early by moving lastAddress to managerID.
					if (!DisconnectAssistant()) {
						lastAddress = managerID;
						return -1;
					}

					currentWrapper = 0;
					nameHeader = 0;
					currentAddress = 0;
				}

				a = handlerPosition[currentWrapper][currentAddress][nameHeader];
				if (++currentWrapper == lockCache) {
					currentWrapper = 0;
					if (++nameHeader == versionMap) {
						nameHeader = 0;
						lastAddress++;
						currentAddress++;
						if (lastAddress == managerID) {
							UpdateBookmark();
						}
					}
				}
			}

			return a;
		}

		/// <summary>
		/// Copies a whole pixel, lockCache bytes starting at offset parentFilter, then moves to the
		/// next column; it always leaves currentWrapper at 0.
		/// </summary>
		internal void PublishEditor(byte[] activeOptions, int parentFilter) {
			if (lastAddress >= managerID) {
				return;
			}

			int a, b;

			if (this.activeOptions || !this.parentFilter) {
				for (a = 0; a < lockCache; a++) {
					// The cast keeps only the low 8 bits of the stored sample.
					activeOptions[a + parentFilter] = (byte)firstAddress[a][lastAddress * versionPosition + nameHeader];
				}

				currentWrapper = 0;
				if (++nameHeader == versionMap) {
					nameHeader = 0;
					lastAddress++;
				}
			} else {
				if (currentAddress >= cancelID) {
					if (!DisconnectAssistant()) {
						lastAddress = managerID;
						return;
					}

					currentWrapper = 0;
					nameHeader = 0;
					currentAddress = 0;
				}

				for (a = 0; a < lockCache; a++) {
					activeOptions[a + parentFilter] = (byte)handlerPosition[a][currentAddress][nameHeader];
				}

				currentWrapper = 0;
				if (++nameHeader == versionMap) {
					nameHeader = 0;
					lastAddress++;
					currentAddress++;
					// Reaching the last row reads the end marker; the result is not used.
					if (lastAddress == managerID) {
						bool b1 = UpdateBookmark();
					}
				}
			}
		}

		/// <summary>
		/// Returns the sample TogglePage would return next without advancing, though the row-by-row
		/// path may still decode a new MCU row and reset the counters.
		/// </summary>
		private int PublishBitmap() {
			if (lastAddress >= managerID) {
				return -1;
			}

			if (activeOptions || !parentFilter) {
				return firstAddress[currentWrapper][lastAddress * versionPosition + nameHeader];
			} else {
				if (currentAddress >= cancelID) {
					if (!DisconnectAssistant()) {
						lastAddress = managerID;
						return -1;
					}

					currentWrapper = 0;
					nameHeader = 0;
					currentAddress = 0;
				}

				return handlerPosition[currentWrapper][currentAddress][nameHeader];
			}
		}

		/// <summary>
		/// Resets entropy state at the start of a scan and after each restart marker: empties the
		/// bit buffer, reloads the restart countdown, zeroes every DC predictor and clears the
		/// end-of-band run.
		/// </summary>
		private void CopyImage() {
			idDisposed = 0;
			colorHeader = urlEnabled;
			for (int a = 0; a < lockCache; a++) {
				namesInstance[a].versionPosition = 0;
			}

			logInitialized = 0;
		}
		/// <summary>
		/// Decodes one MCU row of a baseline interleaved scan into handlerPosition, moving p across
		/// the padded width one MCU at a time. ListTreeNode decodes each block, SortBookmark
		/// inverse transforms it, and the samples are replicated over the component's share of the
		/// MCU. Returns false when entropy decoding fails or the expected restart marker is
		/// missing.
		/// </summary>
		private bool DisconnectAssistant() {
			int[] q = new int[64];
			int[] r = new int[64];
			int g, u, s, o,k;
			int[] f, i;
			int p, t, x, l, a, b, d, j, w, e, y, v, h;
			p = 0;

			while (p < versionMap) {
				// When the countdown hits zero the next marker must be the expected restart
				// marker; then the expected number advances, wrapping from 215 to 208, and
				// predictors reset.
				if (urlEnabled > 0 && colorHeader == 0) {
					if (ChangeSolution() != nextTimer) {
						return false;
					}

					if (++nextTimer == 216) {
						nextTimer = 208;
					}

					CopyImage();
				}

				for (v = 0; v < lockCache; v++) {
					x = namesInstance[v].parentFilter;
					l = namesInstance[v].messageCount;
					// u and s are the samples one block covers after upsampling, and a and b the
					// replication factors; with a 16-wide MCU and a horizontal factor of 1, u is
					// 16 and a is 2.
					u = messageCount / x;
					s = cancelID / l;
					a = u / 8;
					b = s / 8;

					t = 0;
					while (t < cancelID) {
						g = 0;
						while (g < messageCount) {
							// The predictor is passed by ref, so DC differences add up per
							// component across blocks.
							if (!ListTreeNode(variableHandle[pathInitialized.messageCount[v]], currentNames[pathInitialized.cancelID[v]], ref namesInstance[v].versionPosition, q)) {
								return false;
							}
							SortBookmark(queryToken[namesInstance[v].cancelID], q, r);

							// Fast paths for no upsampling and for 2 by 2 replication; the general
							// case copies each sample into an a by b patch.
							if (a == 1 && b == 1) {
								o = 0;
								h = 0;
								while (o < 8) {
									i = handlerPosition[v][t + o];
									i[p + g] = r[h];
									i[p + g + 1] = r[h + 1];
									i[p + g + 2] = r[h + 2];
									i[p + g + 3] = r[h + 3];
									i[p + g + 4] = r[h + 4];
									i[p + g + 5] = r[h + 5];
									i[p + g + 6] = r[h + 6];
									i[p + g + 7] = r[h + 7];

									o++;
									h += 8;
								}
							} else if ((a == 2) && (b == 2)) {
								o = 0;
								h = 0;
								while (o < 16) {
									i = handlerPosition[v][t + o];
									f = handlerPosition[v][t + o + 1];
									i[p + g] = i[p + g + 1] = f[p + g] = f[p + g + 1] = k = r[h];
									i[p + g + 2] = i[p + g + 3] = f[p + g + 2] = f[p + g + 3] = k = r[h + 1];
									i[p + g + 4] = i[p + g + 5] = f[p + g + 4] = f[p + g + 5] = k = r[h + 2];
									i[p + g + 6] = i[p + g + 7] = f[p + g + 6] = f[p + g + 7] = k = r[h + 3];
									i[p + g + 8] = i[p + g + 9] = f[p + g + 8] = f[p + g + 9] = k = r[h + 4];
									i[p + g + 10] = i[p + g + 11] = f[p + g + 10] = f[p + g + 11] = k = r[h + 5];
									i[p + g + 12] = i[p + g + 13] = f[p + g + 12] = f[p + g + 13] = k = r[h + 6];
									i[p + g + 14] = i[p + g + 15] = f[p + g + 14] = f[p + g + 15] = k = r[h + 7];

									o += 2;
									h += 8;
								}
							} else {
								h = 0;
								o = 0;
								w = 0;
								while (o < 8) {
									e = 0;
									y = 0;
									while (e < 8) {
										for (j = 0; j < b; j++) {
											for (d = 0; d < a; d++) {
												handlerPosition[v][t + w + j][p + g + y + d] = r[h];
											}
										}

										h++;
										e++;
										y += a;
									}

									o++;
									w += b;
								}
							}
							g += u;
						}

						t += s;
					}
				}

				colorHeader--;

				// Colour transform for the MCU column just filled. Component 0 is the base and
				// components 1 and 2 are centred by subtracting 128; with all three at 128 every
				// output is ((128 << 16) + 32768) >> 16 = 128.
				if (lastFilter != 0) {
					if (lockCache == 3) {
						t = 0;
						for (; t < cancelID; t++) {
							g = 0;
							for (; g < messageCount; g++) {
								int cb = handlerPosition[0][t][p + g];
								u = handlerPosition[1][t][p + g] - 128;
								s = handlerPosition[2][t][p + g] - 128;
								x = ((cb << 16) + (wrapperLength * s) + 32768) >> 16;
								handlerPosition[0][t][p + g] = parentSyncObject[outputToken + x];
								l = ((cb << 16) + (lastData * u) + (dataEnabled * s) + 32768) >> 16;
								handlerPosition[1][t][p + g] = parentSyncObject[outputToken + l];
								a = ((cb << 16) + (cancelSet * u) + 32768) >> 16;
								handlerPosition[2][t][p + g] = parentSyncObject[outputToken + a];
							}
						}
					} else if (lockCache == 4) {
						t = 0;
						for (; t < cancelID; t++) {
							g = 0;
							for (; g < messageCount; g++) {
								int n = handlerPosition[0][t][p + g];
								u = handlerPosition[1][t][p + g] - 128;
								s = handlerPosition[2][t][p + g] - 128;
								x = ((n << 16) + (wrapperLength * s) + 32768) >> 16;
								handlerPosition[0][t][p + g] = 255 - parentSyncObject[outputToken + x];
								l = ((n << 16) + (lastData * u) + (dataEnabled * s) + 32768) >> 16;
								handlerPosition[1][t][p + g] = 255 - parentSyncObject[outputToken + l];
								a = ((n << 16) + (cancelSet * u) + 32768) >> 16;
								handlerPosition[2][t][p + g] = 255 - parentSyncObject[outputToken + a];
							}
						}
					}
				}

				p += messageCount;
			}

			return true;
		}

		/// <summary>
		/// Decodes one scan into the whole-image planes. Each block's coefficients sit at the
		/// block's own place in the plane, eight per row with rows spaced by the vertical
		/// replication, where later scans and PublishDirectory look for them. Progressive frames
		/// use HideDeployment and the rest ListTreeNode.
		/// </summary>
		private void RegisterMenuItem() {
			int[] k = new int[64];
			int d, r, o, p, s, l, m, n;
			// A single-component scan walks that component's blocks one by one rather than whole
			// MCUs, so o and p shrink to one block's footprint.
			if (pathInitialized.parentFilter == 1) {
				n = 0;
				for (; n < lockCache; n++) {
					if (pathInitialized.activeOptions[n]) {
						break;
					}
				}

				o = messageCount / namesInstance[n].parentFilter;
				p = cancelID / namesInstance[n].messageCount;
			} else {
				o = messageCount;
				p = cancelID;
			}

			for (r = 0; r < managerID; r += p) {
				for (d = 0; d < versionMap; d += o) {
					int[] y;
					int g, h, e, a, b, c, f;
					// A missing restart marker ends the scan and leaves the remaining blocks as
					// they are.
					if (urlEnabled > 0 && colorHeader == 0) {
						if (ChangeSolution() != nextTimer) {
							return;
						}

						if (++nextTimer == 216) {
							nextTimer = 208;
						}

						CopyImage();
					}

					n = 0;
					for (; n < lockCache; n++) {
						if (pathInitialized.activeOptions[n]) {
							h = namesInstance[n].parentFilter;
							e = namesInstance[n].messageCount;
							a = messageCount / h;
							b = cancelID / e;
							c = b / 8;

							s = 0;
							while (s < p) {
								l = 0;
								while (l < o) {
									y = firstAddress[n];
									// j is the block's top-left index; with versionPosition 112
									// and c equal to 2 the eight coefficient rows lie 224 apart.
									int j = ((r + s) * versionPosition) + d + l;
									m = 0;
									f = 0;
									while (m < 8) {
										k[f] = y[j];
										k[f + 1] = y[j + 1];
										k[f + 2] = y[j + 2];
										k[f + 3] = y[j + 3];
										k[f + 4] = y[j + 4];
										k[f + 5] = y[j + 5];
										k[f + 6] = y[j + 6];
										k[f + 7] = y[j + 7];

										j += versionPosition * c;
										m++;
										f += 8;
									}

									// The block's earlier coefficients are loaded first because
									// progressive scans refine them in place.
									if (activeOptions) {
										if (!HideDeployment(variableHandle[pathInitialized.messageCount[n]], currentNames[pathInitialized.cancelID[n]], ref namesInstance[n].versionPosition, k)) {
											return;
										}
									} else {
										if (!ListTreeNode(variableHandle[pathInitialized.messageCount[n]], currentNames[pathInitialized.cancelID[n]], ref namesInstance[n].versionPosition, k)) {
											return;
										}
									}

									y = firstAddress[n];
									j = ((r + s) * versionPosition) + d + l;

									m = 0;
									f = 0;
									while (m < 8) {
										y[j] = k[f];
										y[j + 1] = k[f + 1];
										y[j + 2] = k[f + 2];
										y[j + 3] = k[f + 3];
										y[j + 4] = k[f + 4];
										y[j + 5] = k[f + 5];
										y[j + 6] = k[f + 6];
										y[j + 7] = k[f + 7];

										j += versionPosition * c;
										m++;
										f += 8;
									}
									l += a;
								}
								s += b;
							}
						}
					}

					// The restart countdown drops once per MCU, or once per block in a
					// single-component scan.
					colorHeader--;
				}
			}
		}

		/// <summary>
		/// Decodes one sequential block. A DC difference is added to the predictor and stored in
		/// cancelID[0]; run/size coded AC values are placed through activeFilter and every other
		/// entry is zero. Returns false when a Huffman code or bit read fails.
		/// </summary>
		private bool ListTreeNode(PackageToken activeOptions, PackageToken parentFilter, ref int messageCount, int[] cancelID) {
			int c;
			int a = CloneActivity(activeOptions);
			if (a == 9999) {
				return false;
			}

			int b;
			if (a > 0) {
				b = EnableAssembly(a);
				if (b == 9999) {
					return false;
				}
			} else {
				b = 0;
			}

			cancelID[0] = messageCount = messageCount + b;
			int j;
			j = 1;
			for (; j < 64; j++) {
				cancelID[j] = 0;
			}

			j = 1;
			int d;
			while (j < 64) {
				c = 0;
				d = CloneActivity(parentFilter);
				// Symbol 0xF0 adds 16 to the zero run, up to three times before the next symbol is
				// used.
				for (; d == 0xF0 && c < 48; c += 16, d = CloneActivity(parentFilter)) ;

				if (d == 9999) {
					return false;
				}

				// Symbol 0 ends the block early; the remaining entries are already zero.
				if (d == 0) {
					break;
				}

				// The high nibble is the number of zeros skipped and the low nibble the bit length
				// of the value.
				c = c + ((d >> 4) & 0x0F);
				a = d & 0x0F;
				b = EnableAssembly(a);

				if (b == 9999) {
					return false;
				}

				j = j + c;
				// A value that would land past the 64th entry is dropped.
				if (j < 64) {
					d = activeFilter[j++];
					cancelID[d] = b;
				}
			}

			return true;
		}

		/// <summary>
		/// Decodes one block of a progressive scan into coefficients that already hold earlier
		/// scans. pathInitialized.versionPosition and pathSet bound the band, namesInstance tells a
		/// first DC scan (zero) from a DC refinement, and pathInitialized is the left shift for new
		/// values. AC values share one path: coefficients already nonzero get a correction bit and
		/// only zeros count against the run.
		/// </summary>
		private bool HideDeployment(PackageToken activeOptions, PackageToken parentFilter, ref int messageCount, int[] cancelID) {
			int c, a, b, d;
			int e = pathInitialized.versionPosition;

			// DC: a first scan adds the predictor-accumulated difference shifted left, and a
			// refinement adds one bit at the shift position.
			if (e == 0) {
				if (pathInitialized.namesInstance == 0) {
					a = CloneActivity(activeOptions);
					if (a == 9999) {
						return false;
					}

					if (a > 0) {
						b = EnableAssembly(a);
						if (b == 9999) {
							return false;
						}
					} else {
						b = 0;
					}

					cancelID[0] = cancelID[0] + ((messageCount = messageCount + b) << pathInitialized.pathInitialized);
				} else {
					c = SaveTeltanex();
					if (c == 9999) {
						return false;
					}

					cancelID[0] = cancelID[0] + (c << pathInitialized.pathInitialized);
				}
				e++;
			}

			if (pathInitialized.pathSet == 0) {
				return true;
			}

			int f;
			// Inside an end-of-band run this block only gets correction bits for its nonzero band
			// coefficients, and the run drops by one.
			if (logInitialized > 0) {
				while ((e <= pathInitialized.pathSet)) {
					f = activeFilter[e++];
					if (cancelID[f] != 0) {
						c = SaveTeltanex();
						if (c == -1) {
							return false;
						}

						if (c != 0) {
							cancelID[f] = cancelID[f] + (1 << pathInitialized.pathInitialized);
						}
					}
				}

				logInitialized--;
				return true;
			}

			while ((e <= pathInitialized.pathSet)) {
				d = CloneActivity(parentFilter);
				if (d == 9999) {
					return false;
				}

				// 0xF0 passes 16 zero coefficients and reads a correction bit for each nonzero one
				// on the way; the modulo keeps the index inside activeFilter.
				if (d == 0xF0) {
					int g = 0;
					while (g < 16) {
						f = activeFilter[((e++) % (activeFilter.Length))];
						if (cancelID[f] == 0) {
							g++;
							continue;
						}

						b = SaveTeltanex();
						if (b == -1) {
							return false;
						}

						if (b != 0) {
							cancelID[f] = cancelID[f] + (1 << pathInitialized.pathInitialized);
						}
					}
					continue;
				}

				// A zero low nibble starts an end-of-band run of 2^r plus r extra bits, this block
				// included: r 2 with bits 01 gives 4 + 1 = 5, leaving logInitialized at 4 for the
				// next blocks.
				if ((d & 0x0F) == 0) {
					f = (d >> 4);
					logInitialized = 0;

					int g;
					for (g = 0; g < f; g++) {
						b = SaveTeltanex();

						if (b == -1) {
							return false;
						}

						logInitialized = ((logInitialized << 1) | b);
					}

					logInitialized = logInitialized + (1 << f);
					while ((e <= pathInitialized.pathSet)) {
						f = activeFilter[e++];
						if (cancelID[f] != 0) {
							b = SaveTeltanex();
							if (b == -1) {
								return false;
							}

							if (b != 0) {
								cancelID[f] = cancelID[f] + (1 << pathInitialized.pathInitialized);
							}
						}
					}

					logInitialized--;
					break;
				}

				// c zero coefficients are skipped, nonzero ones on the way get correction bits,
				// and the new value lands on the next zero, shifted left by the bit shift.
				c = (d >> 4) & 0x0F;
				a = d & 0x0F;
				b = EnableAssembly(a);

				if (b == 9999) {
					return false;
				}

				do {
					f = activeFilter[((e++) % (activeFilter.Length))];
					while (cancelID[f] != 0) {
						d = SaveTeltanex();
						if (d == -1) {
							return false;
						}

						if (d != 0) {
							cancelID[f] = cancelID[f] + (1 << pathInitialized.pathInitialized);
						}

						f = activeFilter[(e++) % (activeFilter.Length)];
					}

					c--;
				} while (c >= 0);

				cancelID[f] = (b << pathInitialized.pathInitialized);
			}

			return true;
		}

		/// <summary>
		/// Once every scan is in, turns the coefficients of each block into samples in place, MCU
		/// by MCU across the whole image. Each block's coefficients are copied out first, so
		/// writing upsampled output over the same area cannot spoil its input; the colour transform
		/// then runs over the MCU just finished.
		/// </summary>
		private void PublishDirectory() {
			int[] l = new int[64];
			int[] m = new int[64];
			short[] n;
			int v, p, s, w, a, b;
			int c;
			v = 0;
			while (v < pathSet) {
				a = 0;
				while (a < versionPosition) {
					int o, j, k, g, d, f, e, h, r, q, t, i;
					int[] u, y, r_1;
					for (q = 0; q < lockCache; q++) {
						n = queryToken[namesInstance[q].cancelID];
						t = namesInstance[q].parentFilter;
						i = namesInstance[q].messageCount;
						e = messageCount / t;
						h = cancelID / i;
						r = e / 8;
						o = h / 8;

						j = 0;
						while (j < cancelID) {
							k = 0;
							while (k < messageCount) {
								y = firstAddress[q];
								// r1 is the block's top-left index; coefficient rows are o rows
								// apart, as RegisterMenuItem stored them.
								int r1 = ((v + j) * versionPosition) + a + k;
								g = 0;
								c = 0;
								while (g < 8) {
									l[c] = y[r1];
									l[c + 1] = y[r1 + 1];
									l[c + 2] = y[r1 + 2];
									l[c + 3] = y[r1 + 3];
									l[c + 4] = y[r1 + 4];
									l[c + 5] = y[r1 + 5];
									l[c + 6] = y[r1 + 6];
									l[c + 7] = y[r1 + 7];

									r1 += versionPosition * o;
									g++;
									c += 8;
								}
								SortBookmark(n, l, m);
								y = firstAddress[q];
								r1 = ((v + j) * versionPosition) + a + k;
								if (r == 1 && o == 1) {
									g = 0;
									c = 0;
									while (g < 8) {
										// Only the low byte of each result is kept.
										y[r1] = (m[c] & 0xFF);
										y[r1 + 1] = (m[c + 1] & 0xFF);
										y[r1 + 2] = (m[c + 2] & 0xFF);
										y[r1 + 3] = (m[c + 3] & 0xFF);
										y[r1 + 4] = (m[c + 4] & 0xFF);
										y[r1 + 5] = (m[c + 5] & 0xFF);
										y[r1 + 6] = (m[c + 6] & 0xFF);
										y[r1 + 7] = (m[c + 7] & 0xFF);

										r1 += versionPosition;
										g++;
										c += 8;
									}
								} else if (r == 2 && o == 2) {
									int s1 = r1 + versionPosition;
									g = 0;
									c = 0;
									while (g < 16) {
										y[r1] = y[r1 + 1] = y[s1] = y[s1 + 1] = (m[c] & 0xFF);
										y[r1 + 2] = y[r1 + 3] = y[s1 + 2] = y[s1 + 3] = (m[c + 1] & 0xFF);
										y[r1 + 4] = y[r1 + 5] = y[s1 + 4] = y[s1 + 5] = (m[c + 2] & 0xFF);
										y[r1 + 6] = y[r1 + 7] = y[s1 + 6] = y[s1 + 7] = (m[c + 3] & 0xFF);
										y[r1 + 8] = y[r1 + 9] = y[s1 + 8] = y[s1 + 9] = (m[c + 4] & 0xFF);
										y[r1 + 10] = y[r1 + 11] = y[s1 + 10] = y[s1 + 11] = (m[c + 5] & 0xFF);
										y[r1 + 12] = y[r1 + 13] = y[s1 + 12] = y[s1 + 13] = (m[c + 6] & 0xFF);
										y[r1 + 14] = y[r1 + 15] = y[s1 + 14] = y[s1 + 15] = (m[c + 7] & 0xFF);

										r1 += versionPosition * 2;
										s1 += versionPosition * 2;
										g += 2;
										c += 8;
									}
								} else {
									c = 0;
									g = 0;
									f = 0;
									while (g < 8) {
										d = 0;
										p = 0;
										while (d < 8) {
											int r2 = r1 + p;
											for (w = 0; w < o; w++) {
												for (s = 0; s < r; s++) {
													y[r2 + s] = m[c] & 0xFF;
												}

												r2 += versionPosition;
											}

											c++;
											d++;
											p += r;
										}

										r1 += versionPosition * o;
										g++;
										f += o;
									}
								}
								k += e;
							}
							j += h;
						}
					}

					// Same colour transform as in DisconnectAssistant, applied to the planes of
					// this MCU.
					if (lastFilter != 0) {
						if (lockCache == 3) {
							j = 0;
							for (; j < cancelID; j++) {
								u = firstAddress[0];
								int r1 = ((v + j) * versionPosition)+a;
								y = firstAddress[1];
								int s1 = ((v + j) * versionPosition)+a;
								r_1 = firstAddress[2];
								int pixel = ((v + j) * versionPosition)+a;
								k = 0;
								for (; k < messageCount; k++) {
									int fa = u[r1];
									p = y[s1] - 128;
									w = r_1[pixel] - 128;
									d = ((fa << 16) + (wrapperLength * w) + 32768) >> 16;
									u[r1++] = parentSyncObject[outputToken + d];
									f = ((fa << 16) + (lastData * p) + (dataEnabled * w) + 32768) >> 16;
									y[s1++] = parentSyncObject[outputToken + f];
									e = ((fa << 16) + (cancelSet * p) + 32768) >> 16;
									r_1[pixel++] = parentSyncObject[outputToken + e];
								}
							}
						} else if (lockCache == 4) {
							j = 0;
							for (; j < cancelID; j++) {
								u = firstAddress[0];
								int r1 = ((v + j) * versionPosition)+a;
								y = firstAddress[1];
								int s1 = ((v + j) * versionPosition)+a;
								r_1 = firstAddress[2];
								int pixel = ((v + j) * versionPosition)+a;
								k = 0;
								for (; k < messageCount; k++) {
									int fb = u[r1];
									p = y[s1] - 128;
									w = r_1[pixel] - 128;
									d = ((fb << 16) + (wrapperLength * w) + 32768) >> 16;
									u[r1++] = 255 - parentSyncObject[outputToken + d];
									f = ((fb << 16) + (lastData * p) + (dataEnabled * w) + 32768) >> 16;
									y[s1++] = 255 - parentSyncObject[outputToken + f];
									e = ((fb << 16) + (cancelSet * p) + 32768) >> 16;
									r_1[pixel++] = 255 - parentSyncObject[outputToken + e];
								}
							}
						}
					}

					a += messageCount;
				}
				v += cancelID;
			}
		}

		/// <summary>
		/// Dequantizes a row-major block with activeOptions and runs a two-pass fixed-point inverse
		/// transform in place on parentFilter, rows first and then columns. It then writes
		/// level-shifted, clamped samples to messageCount. A row or column whose entries beyond the
		/// first are all zero just spreads its scaled first entry.
		/// </summary>
		private void SortBookmark(short[] activeOptions, int[] parentFilter, int[] messageCount) {
			int p, t, q, s, u, v, w, g, j;
			int b = 0;
			for (; b < 64; b++) {
				parentFilter[b] *= activeOptions[b];
			}

			b = 0;
			for (; b < 64; b += 8) {
				if (parentFilter[b + 1] == 0 && parentFilter[b + 2] == 0 && parentFilter[b + 3] == 0 && parentFilter[b + 4] == 0
					&& parentFilter[b + 5] == 0 && parentFilter[b + 6] == 0 && parentFilter[b + 7] == 0) {
					// Rounds by adding 512 before the shift by 10.
					j = ((manager * parentFilter[b]) + 512) >> 10;
					parentFilter[b] = j;
					parentFilter[b + 1] = j;
					parentFilter[b + 2] = j;
					parentFilter[b + 3] = j;
					parentFilter[b + 4] = j;
					parentFilter[b + 5] = j;
					parentFilter[b + 6] = j;
					parentFilter[b + 7] = j;
					continue;
				}

				p = ((manager * parentFilter[b]) + 128) >> 8;
				t = ((manager * parentFilter[b + 4]) + 128) >> 8;
				q = parentFilter[b + 2];
				s = parentFilter[b + 6];
				u = (reasonMap * (parentFilter[b + 1] - parentFilter[b + 7]) + 128) >> 8;
				g = (reasonMap * (parentFilter[b + 1] + parentFilter[b + 7]) + 128) >> 8;
				v = parentFilter[b + 3] << 4;
				w = parentFilter[b + 5] << 4;
				j = (p - t + 1) >> 1;
				p = (p + t + 1) >> 1;
				t = j;
				j = (q * containerInitialized + s * addressCollection + 128) >> 8;
				q = (q * addressCollection - s * containerInitialized + 128) >> 8;
				s = j;
				j = (u - w + 1) >> 1;
				u = (u + w + 1) >> 1;
				w = j;
				j = (g + v + 1) >> 1;
				v = (g - v + 1) >> 1;
				g = j;

				j = (p - s + 1) >> 1;
				p = (p + s + 1) >> 1;
				s = j;
				j = (t - q + 1) >> 1;
				t = (t + q + 1) >> 1;
				q = j;
				j = (u * timerPosition + g * dataCache + 2048) >> 12;
				u = (u * dataCache - g * timerPosition + 2048) >> 12;
				g = j;
				j = (v * optionsHeader + w * nameDisposed + 2048) >> 12;
				v = (v * nameDisposed - w * optionsHeader + 2048) >> 12;
				w = j;
				parentFilter[b] = p + g;
				parentFilter[b + 7] = p - g;
				parentFilter[b + 1] = t + w;
				parentFilter[b + 6] = t - w;
				parentFilter[b + 2] = q + v;
				parentFilter[b + 5] = q - v;
				parentFilter[b + 3] = s + u;
				parentFilter[b + 4] = s - u;
			}

			b = 0;
			for (; b < 8; b++) {
				if (parentFilter[b + 8] == 0 && parentFilter[b + 16] == 0 && parentFilter[b + 24] == 0 && parentFilter[b + 32] == 0
					&& parentFilter[b + 40] == 0 && parentFilter[b + 48] == 0 && parentFilter[b + 56] == 0) {
					j = ((manager * parentFilter[b]) + 8192) >> 14;
					parentFilter[b] = j;
					parentFilter[b + 8] = j;
					parentFilter[b + 16] = j;
					parentFilter[b + 24] = j;
					parentFilter[b + 32] = j;
					parentFilter[b + 40] = j;
					parentFilter[b + 48] = j;
					parentFilter[b + 56] = j;
					continue;
				}

				p = ((manager * parentFilter[b]) + 2048) >> 12;
				t = ((manager * parentFilter[b + 32]) + 2048) >> 12;
				q = parentFilter[b + 16];
				s = parentFilter[b + 48];
				u = (reasonMap * (parentFilter[b + 8] - parentFilter[b + 56]) + 2048) >> 12;
				g = (reasonMap * (parentFilter[b + 8] + parentFilter[b + 56]) + 2048) >> 12;
				v = parentFilter[b + 24];
				w = parentFilter[b + 40];
				j = (p - t + 1) >> 1;
				p = (p + t + 1) >> 1;
				t = j;
				j = (q * containerInitialized + s * addressCollection + 2048) >> 12;
				q = (q * addressCollection - s * containerInitialized + 2048) >> 12;
				s = j;
				j = (u - w + 1) >> 1;
				u = (u + w + 1) >> 1;
				w = j;
				j = (g + v + 1) >> 1;
				v = (g - v + 1) >> 1;
				g = j;

				j = (p - s + 1) >> 1;
				p = (p + s + 1) >> 1;
				s = j;
				j = (t - q + 1) >> 1;
				t = (t + q + 1) >> 1;
				q = j;
				j = (u * timerPosition + g * dataCache + 2048) >> 12;
				u = (u * dataCache - g * timerPosition + 2048) >> 12;
				g = j;
				j = (v * optionsHeader + w * nameDisposed + 2048) >> 12;
				v = (v * nameDisposed - w * optionsHeader + 2048) >> 12;
				w = j;
				parentFilter[b] = p + g;
				parentFilter[b + 56] = p - g;
				parentFilter[b + 8] = t + w;
				parentFilter[b + 48] = t - w;
				parentFilter[b + 16] = q + v;
				parentFilter[b + 40] = q - v;
				parentFilter[b + 24] = s + u;
				parentFilter[b + 32] = s - u;
			}

			// Divides by 16 with rounding and adds 128 through the 384 offset into the clamp
			// table: an all-zero block gives k = 384 and samples of 128. Indices outside the table
			// are skipped, leaving that output entry as it was.
			b = 0;
			for (; b < 64; b++) {
				int k = 384 + ((parentFilter[b] + 8) >> 4);
				if (k < 0 || k >= parentSyncObject.Length) {
					continue;
				}

				messageCount[b] = parentSyncObject[k];
			}
		}

		/// <summary>
		/// Reads one Huffman symbol bit by bit. For code length c, parentFilter[c] is the first
		/// code, messageCount[c] the number of codes and activeOptions[c] where their symbols start
		/// in cancelID. Returns 9999 when a bit read fails or no code matches within 16 bits.
		/// </summary>
		private int CloneActivity(PackageToken activeOptions) {
			short m = 0;
			int a;
			int c = 0;
			do {
				if ((a = SaveTeltanex()) == -1) {
					return 9999;
				}

				m = (short)((m << 1) + a);
				c++;

				if ((m - activeOptions.parentFilter[c]) < activeOptions.messageCount[c]) {
					m = (short)(m - activeOptions.parentFilter[c]);
					return activeOptions.cancelID[activeOptions.activeOptions[c] + m];
				}
			} while (c < 16);

			return 9999;
		}

		/// <summary>
		/// Reads activeOptions bits as an unsigned number and maps the lower half to negatives:
		/// with 3 bits, 010 is 2, below 4, so it becomes 2 - 7 = -5, while 110 stays 6. Returns
		/// 9999 if a bit read fails.
		/// </summary>
		private int EnableAssembly(int activeOptions) {
			int a = 0;
			int b;
			int c = 0;
			for (; c < activeOptions; c++) {
				if ((b = SaveTeltanex()) == -1) {
					return 9999;
				}

				a = (a << 1) + b;
			}

			if (a < (1 << (activeOptions - 1))) {
				a -= ((1 << activeOptions) - 1);
			}
			return a;
		}

		/// <summary>
		/// Returns the next entropy-coded bit, most significant first, or -1. After a 0xFF byte and
		/// any further 0xFF bytes a 0 must follow and is dropped; any other byte means a marker, so
		/// the read fails and the marker byte is consumed.
		/// </summary>
		private int SaveTeltanex() {
			int n;
			if (idDisposed == 0) {
				if ((n = GeneratePartition()) == -1) {
					return -1;
				}

				if (n == 0xFF) {
					int o;
					do {
						o = GeneratePartition();
					} while (o == 0xFF);

					if (o != 0) {
						return -1;
					}
				}

				pathLength = n;
				idDisposed = 8;
			}

			n = (pathLength >> (idDisposed - 1)) & 1;
			idDisposed--;
			return n;
		}

		/// <summary>
		/// Reads marker segments until a scan header is parsed (true), or until the stream ends,
		/// the end marker appears or a handler fails (false). Other markers from 0xE0 up are
		/// skipped by their length; unhandled markers below 0xE0 stop parsing.
		/// </summary>
		internal bool ClosePackage() {
			bool e;
			int a;
			int b = 0;
			e = false;

			while (!e) {
				b = ChangeSolution();

				if (b <= 0xC4) {
					switch (b) {
						case (-1):
							return false;
						case (0xC0):
						case (0xC1):
							if (!ConnectDialog()) {
								return false;
							}

							continue;
						case (0xC2):
							if (!DetachFile()) {
								return false;
							}

							continue;
						case (0xC4):
							if (!HideRegistry()) {
								return false;
							}

							continue;
						default:
							break;
					}
				} else {
					switch (b) {
						case (0xD9):
							return false;
						case (0xDA):
							if (!BuildAddin()) {
								return false;
							}

							e = true;
							continue;
						case (0xDB):
							if (!CheckActivator()) {
								return false;
							}

							continue;
						case (0xDD):
							if (!AttachDrive()) {
								return false;
							}

							continue;
						case (0xE0):
							if (!JoinBitmap()) {
								return false;
							}

							continue;
						case (0xE1):
							NavigateImage();
							continue;
						case (0xEE):
							if (!DisconnectWindow()) {
								return false;
							}

							continue;
						case (0xDC):
						case (0xDE):
						case (0xDF):
							break;
						case (0xD8):
							// 0xD8 has no segment, so parsing just goes on.
							continue;
						default:
							break;
					}
				}

				if (b >= 0xE0) {
					// The length counts its own two bytes.
					a = RegisterActivator() - 2;
					for (int j = 0; j < a; j++) {
						int d = GeneratePartition();
					}
				} else {
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Reads a frame header for the non-progressive path: length, sample depth (must be 8),
		/// rows, samples per row, component count 1 to 4, then per component its id, sampling
		/// factors as two nibbles and quantization table index.
		/// </summary>
		private bool ConnectDialog() {
			int e = RegisterActivator();
			int a, c;
			int b = GeneratePartition();
			managerID = RegisterActivator();
			versionMap = RegisterActivator();

			lockCache = GeneratePartition();

			if (lockCache <= 0 || lockCache > 4) {
				lockCache = 0;
				return false;
			}

			if (b != 8) {
				return false;
			}

			for (a = 0; a < lockCache; a++) {
				namesInstance[a] = new DatabaseStack();
				namesInstance[a].activeOptions = GeneratePartition();
				c = GeneratePartition();
				namesInstance[a].parentFilter = (c >> 4) & 15;
				namesInstance[a].messageCount = c & 15;
				namesInstance[a].cancelID = GeneratePartition();
				if (!IsComponentValid(namesInstance[a])) {
					return false;
				}
			}
			activeOptions = false;
			return true;
		}

		/// <summary>
		/// Same frame header layout as ConnectDialog, but it marks the image progressive by setting
		/// activeOptions.
		/// </summary>
		private bool DetachFile() {
			int e = RegisterActivator();
			int d = GeneratePartition();
			managerID = RegisterActivator();
			versionMap = RegisterActivator();
			lockCache = GeneratePartition();
			if (lockCache <= 0 || lockCache > 4) {
				lockCache = 0;
				return false;
			}
			if (d != 8) {
				return false;
			}
			for (int a = 0; a < lockCache; a++) {
				namesInstance[a] = new DatabaseStack();
				namesInstance[a].activeOptions = GeneratePartition();
				int c = GeneratePartition();
				namesInstance[a].parentFilter = (c >> 4) & 15;
				namesInstance[a].messageCount = c & 15;
				namesInstance[a].cancelID = GeneratePartition();
				if (!IsComponentValid(namesInstance[a])) {
					return false;
				}
			}
			activeOptions = true;
			return true;
		}

		/// <summary>
		/// Sampling factors must be 1 to 4 and the table index must name one of the four
		/// quantization tables. This keeps an MCU within 32 samples each way, the number of row
		/// slots in handlerPosition.
		/// </summary>
		private bool IsComponentValid(DatabaseStack component) {
			return component.parentFilter >= 1 && component.parentFilter <= 4
				&& component.messageCount >= 1 && component.messageCount <= 4
				&& component.cancelID >= 0 && component.cancelID < queryToken.Length;
		}

		/// <summary>
		/// Reads a scan header; for 3 components the length must be 12, since 12 - 2 - 1 = 9 = 2 *
		/// 3 + 3. Each listed id is matched to a frame component, same position first, and gets DC
		/// and AC table selectors. Band start, band end and the two bit-position nibbles follow.
		/// </summary>
		private bool BuildAddin() {
			int a = RegisterActivator() - 2;
			pathInitialized.parentFilter = GeneratePartition();
			if (pathInitialized.parentFilter <= 0 || pathInitialized.parentFilter > 4) {
				pathInitialized.parentFilter = 0;
				return false;
			}
			a--;
			if (a != (2 * pathInitialized.parentFilter + 3)) {
				return false;
			}
			// True only when the scan covers every frame component.
			parentFilter = pathInitialized.parentFilter == lockCache;
			int b, c, d;
			int j = 0;
			for (; j < lockCache; j++) {
				pathInitialized.activeOptions[j] = false;
			}
			for (d = 0; d < pathInitialized.parentFilter; d++) {
				b = GeneratePartition();
				if (d < lockCache && b == namesInstance[d].activeOptions) {
					j = d;
				} else {
					for (j = 0; j < lockCache; j++) {
						if (b == namesInstance[j].activeOptions) {
							break;
						}
					}
					if (j == lockCache) {
						return false;
					}
				}
				pathInitialized.activeOptions[j] = true;
				c = GeneratePartition();
				pathInitialized.messageCount[j] = (c >> 4) & 15;
				pathInitialized.cancelID[j] = c & 15;
				if (pathInitialized.messageCount[j] >= variableHandle.Length || pathInitialized.cancelID[j] >= currentNames.Length) {
					return false;
				}
			}
			pathInitialized.versionPosition = GeneratePartition();
			pathInitialized.pathSet = GeneratePartition();
			if (pathInitialized.versionPosition < 0 || pathInitialized.versionPosition >= activeFilter.Length
				|| pathInitialized.pathSet < 0 || pathInitialized.pathSet >= activeFilter.Length) {
				return false;
			}
			c = GeneratePartition();
			pathInitialized.namesInstance = (c >> 4) & 15;
			pathInitialized.pathInitialized = c & 15;
			return true;
		}

		/// <summary>
		/// Reads quantization tables until the segment length is used up. A high nibble of 1 means
		/// 16-bit entries and 129 bytes per table, 0 means 8-bit entries and 65 bytes. Entries
		/// arrive in coded order and are stored row-major through activeFilter.
		/// </summary>
		private bool CheckActivator() {
			int a = RegisterActivator() - 2;
			while (a > 0) {
				int b, c;
				int d = GeneratePartition();
				b = (d >> 4) & 15;
				d = d & 15;
				if (b > 1 || d >= 4) {
					return false;
				}
				if (d == idHandle) {
					idHandle = d + 1;
				}
				for (c = 0; c < 64; c++) {
					if (b != 0) {
						queryToken[d][activeFilter[c]] = (short)RegisterActivator();
					} else {
						queryToken[d][activeFilter[c]] = (short)GeneratePartition();
					}
				}
				if (b != 0)
					a -= 129;
				else
					a -= 65;
			}
			return true;
		}

		/// <summary>
		/// Builds Huffman tables: bit 0x10 of the class byte selects currentNames rather than
		/// variableHandle, and the low nibble selects the table. Each length's first code comes
		/// from the 16 counts: counts 0, 1, 5 give first codes 0, 0 and 2, since after length 2 the
		/// next code is (0 + 1) &lt;&lt; 1 = 2. The f symbols follow in order.
		/// </summary>
		private bool HideRegistry() {
			int d = RegisterActivator() - 2;
			PackageToken h;
			int a, b;
			int f, e;
			while (d > 0) {
				int c = GeneratePartition();
				d--;
				if ((c & 15) >= 4) {
					return false;
				}

				if ((c & 0x10) != 0) {
					c = c & 0x0F;
					if (c >= parentLine) {
						parentLine = c + 1;
					}

					h = currentNames[c];
				} else {
					c = c & 0x0F;
					if (c >= uriCount) {
						uriCount = c + 1;
					}

					h = variableHandle[c];
				}

				a = 0;
				f = 0;
				for (e = 1; e <= 16; e++) {
					b = GeneratePartition();
					h.activeOptions[e] = f;
					h.parentFilter[e] = (short)a;
					h.messageCount[e] = (short)b;
					f += b;
					a = (a + b) << 1;
				}

				d -= 16;
				for (e = 0; e < f; e++) {
					h.cancelID[e] = GeneratePartition();
				}

				d -= f;
			}

			return true;
		}

		/// <summary>
		/// Length must be 4; urlEnabled becomes the number of MCUs between restart markers, 0
		/// meaning none.
		/// </summary>
		private bool AttachDrive() {
			if (RegisterActivator() != 4) {
				return false;
			}

			urlEnabled = RegisterActivator();
			return true;
		}

		/// <summary>
		/// If the segment has at least five bytes and they spell JFIF followed by a zero,
		/// activePropStore is set, which makes three-component images use the colour transform. The
		/// rest of the segment is skipped.
		/// </summary>
		private bool JoinBitmap() {
			int a, b;
			char[] c = new char[5];
			a = RegisterActivator();
			a -= 2;
			if (a >= 5) {
				for (b = 0; b < 5; b++) {
					int d;
					if ((d = GeneratePartition()) == -1) {
						return false;
					}

					c[b] = (char)d;
				}

				a -= 5;
				if (c[0] == 'J' && c[1] == 'F' && c[2] == 'I' && c[3] == 'F' && c[4] == '\0') {
					activePropStore = true;
				}
			}

			while (a > 0) {
				if (GeneratePartition() == -1) {
					return false;
				}
				a--;
			}

			return true;
		}

		/// <summary>
		/// Needs a length of at least 14. The first 12 payload bytes are searched for the text from
		/// TreeNodeService.ClearVector; if it is found the last of those bytes becomes lastFilter,
		/// otherwise lastFilter goes back to -1. The remaining bytes are skipped.
		/// </summary>
		private bool DisconnectWindow() {
			int a, c;
			char[] b = new char[12];
			a = RegisterActivator();

			if (a < 14) {
				return false;
			}

			c = 0;
			int d;
			for (; c < 12; c++) {
				if ((d = GeneratePartition()) == -1) {
					return false;
				}

				b[c] = (char)d;
			}

			string str = new string(b);
			lastFilter = str.IndexOf(TreeNodeService.ClearVector(67988)) != -1 ? (int)b[11] : -1;
			userDataHeader = true;
			c = 14;
			for (; c < a; c++) {
				if (GeneratePartition() == -1) {
					return false;
				}
			}

			return true;
		}
		/// <summary>
		/// Reads one segment into memory and requires a four-byte signature and a zero 16-bit word.
		/// It passes the rest to WindowLoader and copies one entry's CheckVector into previousLog.
		/// Exceptions are swallowed, so a bad segment leaves previousLog unchanged, and the segment
		/// is consumed either way.
		/// </summary>
		private void NavigateImage() {
			byte[] k = new byte[64];
			int a = PdfNumberReader.ReadUShort(activeLock, k) - 2;
			if (a < 0) {
				return;
			}
			byte[] b = new byte[a];

			int h = activeLock.Read(b, 0, b.Length);

			MemoryStream c = new MemoryStream(b);

			c.Read(k, 0, 4);

			if (k[0] != 0x45 || k[1] != 0x78 || k[2] != 0x69 || k[3] != 0x66) {
				return;
			}

			ushort d = PdfNumberReader.ReadUShort(c, k);
			if (d != 0) {
				return;
			}

			long f = c.Position;
			try {
				WindowLoader i = new WindowLoader();
				i.UpdateSelection(c, f, false, false);

				NodeResolver g = null;
				if (i.ClearVector[0].PrintXmlFile.TryGetValue(ToolboxOptions.uriCount, out g)) {
					previousLog = (int)g.CheckVector;
				}
			} catch {
			}
		}

		/// <summary>
		/// After the last row the next marker must be the end marker.
		/// </summary>
		private bool UpdateBookmark() {
			if (ChangeSolution() != 0xD9) {
				return false;
			}

			return true;
		}

		/// <summary>
		/// Skips to the next 0xFF, past fill bytes, and returns the marker code; 0xFF followed by 0
		/// is no marker, so scanning goes on. Returns -1 at end of stream.
		/// </summary>
		private int ChangeSolution() {
			int a;
			do {
				do {
					if ((a = GeneratePartition()) == -1) {
						return (-1);
					}
				} while (a != 0xFF);

				do {
					a = GeneratePartition();
				} while (a == 0xFF);
			} while (a == 0);

			return a;
		}

		/// <summary>
		/// Big-endian 16-bit value: bytes 0x01 and 0x2C give 300. Returns -1 if either byte is
		/// missing.
		/// </summary>
		private int RegisterActivator() {
			int a, b;

			if ((a = GeneratePartition()) == -1) {
				return (-1);
			}

			if ((b = GeneratePartition()) == -1) {
				return (-1);
			}

			return ((a << 8) + b);
		}

		/// <summary>
		/// One byte 0-255, or -1 at end of stream.
		/// </summary>
		private int GeneratePartition() {
			return activeLock.ReadByte();
		}
	}
}
