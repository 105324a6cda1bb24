/*
 * Decodes a bilevel bitmap from one byte segment, one pixel at a time, each picked through a
 * context index built from pixels already decoded and used to select one byte of a context-state
 * array. CopyLine is the entry point: it checks the segment bounds, reads a region header through
 * SelectionService.DisposeMethod, parses a flags byte into a DatabaseLoader, sizes a bitmap, and
 * then either passes the bytes to PackageOptions.AttachNetwork or builds a decoder with
 * EditorStream.SaveLine and calls JoinEmulator. The row decoders come in two styles. Packed loops
 * read neighbours straight from the bitmap's byte array and write whole bytes. Per-pixel loops
 * gather neighbours through ConnectionSite.DisposeMethod and store each pixel through
 * ConnectionSite.ExitAssistant. ReduceDialog picks one of four per-pixel decoders by template
 * number; those four first decode a per-row flag and may copy the previous row with RemoveProcess
 * instead of decoding it.
 */
namespace MivaFen.Inspector
{
	internal partial class TreeNodeInfo
	{
		/// <summary>
		/// Empty constructor; every decoder below is static and receives the bitmap, decoder and
		/// context array as arguments, so nothing is kept on an instance between calls.
		/// </summary>
		public TreeNodeInfo()
		{
		}

		/// <summary>
		/// Maps a template number to the length of the context array CopyLine allocates. Template 0
		/// gets one size, a template equal to the second fixed value gets another, and every other
		/// input, including out-of-range numbers, falls through to the third size. Decoders index
		/// contexts with the index they assemble, so the size returned here must exceed the largest
		/// index the matching decoder can build, or the lookup throws IndexOutOfRangeException.
		/// </summary>
		internal static int OrderPartition(int template)
		{
			// The conditional is tested left to right, so template 0 never reaches the second
			// comparison.
			int size = template == 0 ? PaneManagerContextEditor.SaveLine(1856565) : template == PaneManagerContextEditor.SaveLine(1856553) ? PaneManagerContextEditor.SaveLine(1856561) : PaneManagerContextEditor.SaveLine(1856557);
			return size;
		}

		/// <summary>
		/// Decodes the whole bitmap a packed byte at a time, reading neighbour bits directly from
		/// the bitmap's backing array rather than pixel by pixel. Two reference words, line1 and
		/// line2, carry bits of earlier rows, and a running context mixes them with pixels just
		/// decoded in the current row. Each column step decodes up to one group of pixels into one
		/// byte and stores it, so rows must be produced top to bottom for the reference rows to
		/// hold final data.
		/// </summary>
		internal static int NavigateXmlFile(PackageInfo decoder, ConnectionSite bitmap, byte[] contexts)
		{
			// Width, height, stride and the byte array all come from the bitmap; stride is the
			// byte distance between rows, so row r starts at index r * stride.
			int width = bitmap.lineAvailable;
			int height = bitmap.managerInitialized;
			int stride = bitmap.activeMessage;
			byte[] data = bitmap.lastPropStore;
			// Rows are visited in increasing order because each row reads bytes already written
			// for earlier rows.
			for (int row = PaneManagerContextEditor.SaveLine(1856569); row < height; row += PaneManagerContextEditor.SaveLine(1856757))
			{
				// The column loop covers a width padded by an add-and-mask step so that it ends on
				// whole output bytes; minorWidth below stops decoding past the real width.
				int paddedWidth = width + PaneManagerContextEditor.SaveLine(1856573) & PaneManagerContextEditor.SaveLine(1856577);
				// Seeds line1 with the first byte of an earlier row (row minus a fixed offset);
				// when row is below the threshold the fallback value is used instead, so a
				// negative row index is never read.
				uint line1 = (uint)(row >= PaneManagerContextEditor.SaveLine(1856581) ? data[(row - PaneManagerContextEditor.SaveLine(1856589)) * stride] : PaneManagerContextEditor.SaveLine(1856585));
				// line2 is seeded the same way from another earlier row but shifted left, so its
				// bits sit at other positions than those of line1 and both can share one context
				// word.
				uint line2 = (uint)(row >= PaneManagerContextEditor.SaveLine(1856593) ? data[(row - PaneManagerContextEditor.SaveLine(1856601)) * stride] << PaneManagerContextEditor.SaveLine(1856605) : PaneManagerContextEditor.SaveLine(1856597));
				// The row's starting context keeps only masked bits of each reference word, since
				// no pixel of the current row has been decoded yet.
				uint context = line1 & (uint)PaneManagerContextEditor.SaveLine(1856609) | line2 & (uint)PaneManagerContextEditor.SaveLine(1856613);
				for (int col = PaneManagerContextEditor.SaveLine(1856617); col < paddedWidth; col += PaneManagerContextEditor.SaveLine(1856753))
				{
					// result gathers the bits of one output byte and restarts on every column
					// step.
					byte result = (byte)PaneManagerContextEditor.SaveLine(1856621);
					// Full groups are decoded until the row end is close; then minorWidth is width
					// - col, e.g. with 3 columns left only 3 pixels are decoded for the final
					// byte.
					int minorWidth = width - col > PaneManagerContextEditor.SaveLine(1856625) ? PaneManagerContextEditor.SaveLine(1856629) : width - col;
					// The reference word is refilled before the group is decoded, so the context
					// update inside the bit loop can already see reference bits lying ahead of the
					// current column; the refill runs only when the row comparison matches the
					// fixed value.
					if ((row < PaneManagerContextEditor.SaveLine(1856633) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1856637))
					{
						// Shifts the old bits up and appends the next byte of the reference row;
						// once col plus the lookahead offset reaches width, the fallback value is
						// appended so no byte past the row end is read.
						line1 = line1 << PaneManagerContextEditor.SaveLine(1856641) | (uint)(col + PaneManagerContextEditor.SaveLine(1856645) < width ? data[(row - PaneManagerContextEditor.SaveLine(1856653)) * stride + (col >> PaneManagerContextEditor.SaveLine(1856657)) + PaneManagerContextEditor.SaveLine(1856661)] : PaneManagerContextEditor.SaveLine(1856649));
					}

					if ((row < PaneManagerContextEditor.SaveLine(1856665) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1856669))
					{
						// Same refill for line2, with the appended byte shifted into line2's own
						// bit positions before the merge.
						line2 = line2 << PaneManagerContextEditor.SaveLine(1856673) | (uint)(col + PaneManagerContextEditor.SaveLine(1856677) < width ? data[(row - PaneManagerContextEditor.SaveLine(1856685)) * stride + (col >> PaneManagerContextEditor.SaveLine(1856689)) + PaneManagerContextEditor.SaveLine(1856693)] << PaneManagerContextEditor.SaveLine(1856697) : PaneManagerContextEditor.SaveLine(1856681));
					}

					for (int bit = PaneManagerContextEditor.SaveLine(1856701); bit < minorWidth; bit += PaneManagerContextEditor.SaveLine(1856745))
					{
						// The current context selects one byte of contexts, passed by reference so
						// EditorStream.ReplaceComponent can update the state kept for that
						// context.
						int pixel = EditorStream.ReplaceComponent(decoder, ref contexts[(int)context]);
						// The shift amount falls as bit rises, so earlier pixels of the group land
						// in higher positions of the byte, subject to the mask.
						result = (byte)(result | pixel << (PaneManagerContextEditor.SaveLine(1856705) - bit & PaneManagerContextEditor.SaveLine(1856709)));
						// Builds the next pixel's context: old context bits are masked and shifted
						// up, the new pixel enters the low bit, and bits of each reference word
						// are taken at a position that moves with bit, so the reference window
						// follows the current column.
						context = (context & (uint)PaneManagerContextEditor.SaveLine(1856713)) << PaneManagerContextEditor.SaveLine(1856717) | (uint)pixel | line1 >> (PaneManagerContextEditor.SaveLine(1856721) - bit & PaneManagerContextEditor.SaveLine(1856725)) & (uint)PaneManagerContextEditor.SaveLine(1856729) | line2 >> (PaneManagerContextEditor.SaveLine(1856733) - bit & PaneManagerContextEditor.SaveLine(1856737)) & (uint)PaneManagerContextEditor.SaveLine(1856741);
					}

					// The whole byte for this row and column group is overwritten, so any bit past
					// width in the last byte keeps the starting value of result.
					data[row * stride + (col >> PaneManagerContextEditor.SaveLine(1856749))] = result;
				}
			}

			// The method returns one fixed value; it reports no failure of its own.
			return PaneManagerContextEditor.SaveLine(1856761);
		}

		/// <summary>
		/// Per-pixel decoder with sixteen neighbour terms, four of them placed by adaptive offsets
		/// from parameters.childVariable. Neighbours are read through ConnectionSite.DisposeMethod,
		/// including coordinates left of column 0 or above row 0; what comes back for those depends
		/// on that method. Because the context is rebuilt for every pixel, any offset layout works,
		/// at a higher cost per pixel than the packed loops.
		/// </summary>
		internal static int SaveLine(DatabaseLoader parameters, PackageInfo decoder, ConnectionSite bitmap, byte[] contexts)
		{
			int width = bitmap.lineAvailable;
			// height is read once in the loop header; rows go top to bottom so every neighbour
			// above the current row is final.
			for (int height = bitmap.managerInitialized, row = PaneManagerContextEditor.SaveLine(1856765); row < height; row += PaneManagerContextEditor.SaveLine(1856945))
			{
				for (int col = PaneManagerContextEditor.SaveLine(1856769); col < width; col += PaneManagerContextEditor.SaveLine(1856941))
				{
					// The context starts from a fixed value and each neighbour is ORed in at its
					// own shift.
					uint context = (uint)PaneManagerContextEditor.SaveLine(1856773);
					// The first four terms read the current row at fixed distances to the left,
					// which are already decoded because columns go left to right.
					context |= (uint)ConnectionSite.DisposeMethod(bitmap, col - PaneManagerContextEditor.SaveLine(1856777), row);
					context |= (uint)(ConnectionSite.DisposeMethod(bitmap, col - PaneManagerContextEditor.SaveLine(1856781), row) << PaneManagerContextEditor.SaveLine(1856785));
					context |= (uint)(ConnectionSite.DisposeMethod(bitmap, col - PaneManagerContextEditor.SaveLine(1856789), row) << PaneManagerContextEditor.SaveLine(1856793));
					context |= (uint)(ConnectionSite.DisposeMethod(bitmap, col - PaneManagerContextEditor.SaveLine(1856797), row) << PaneManagerContextEditor.SaveLine(1856801));
					// Adaptive neighbour: the two childVariable bytes are cast to sbyte so they
					// act as signed offsets; a stored byte 253 becomes -3 and reads three columns
					// left, or three rows up when used for the row.
					context |= (uint)(ConnectionSite.DisposeMethod(bitmap, col + (sbyte)parameters.childVariable[PaneManagerContextEditor.SaveLine(1856805)], row + (sbyte)parameters.childVariable[PaneManagerContextEditor.SaveLine(1856809)]) << PaneManagerContextEditor.SaveLine(1856813));
					// The remaining fixed terms read rows above the current one at fixed column
					// offsets, each shifted to its own bit position.
					context |= (uint)(ConnectionSite.DisposeMethod(bitmap, col + PaneManagerContextEditor.SaveLine(1856817), row - PaneManagerContextEditor.SaveLine(1856821)) << PaneManagerContextEditor.SaveLine(1856825));
					context |= (uint)(ConnectionSite.DisposeMethod(bitmap, col + PaneManagerContextEditor.SaveLine(1856829), row - PaneManagerContextEditor.SaveLine(1856833)) << PaneManagerContextEditor.SaveLine(1856837));
					context |= (uint)(ConnectionSite.DisposeMethod(bitmap, col, row - PaneManagerContextEditor.SaveLine(1856841)) << PaneManagerContextEditor.SaveLine(1856845));
					context |= (uint)(ConnectionSite.DisposeMethod(bitmap, col - PaneManagerContextEditor.SaveLine(1856849), row - PaneManagerContextEditor.SaveLine(1856853)) << PaneManagerContextEditor.SaveLine(1856857));
					context |= (uint)(ConnectionSite.DisposeMethod(bitmap, col - PaneManagerContextEditor.SaveLine(1856861), row - PaneManagerContextEditor.SaveLine(1856865)) << PaneManagerContextEditor.SaveLine(1856869));
					// The second and third adaptive neighbours take their offsets from other
					// childVariable entries, independent of the first.
					context |= (uint)(ConnectionSite.DisposeMethod(bitmap, col + (sbyte)parameters.childVariable[PaneManagerContextEditor.SaveLine(1856873)], row + (sbyte)parameters.childVariable[PaneManagerContextEditor.SaveLine(1856877)]) << PaneManagerContextEditor.SaveLine(1856881));
					context |= (uint)(ConnectionSite.DisposeMethod(bitmap, col + (sbyte)parameters.childVariable[PaneManagerContextEditor.SaveLine(1856885)], row + (sbyte)parameters.childVariable[PaneManagerContextEditor.SaveLine(1856889)]) << PaneManagerContextEditor.SaveLine(1856893));
					context |= (uint)(ConnectionSite.DisposeMethod(bitmap, col + PaneManagerContextEditor.SaveLine(1856897), row - PaneManagerContextEditor.SaveLine(1856901)) << PaneManagerContextEditor.SaveLine(1856905));
					context |= (uint)(ConnectionSite.DisposeMethod(bitmap, col, row - PaneManagerContextEditor.SaveLine(1856909)) << PaneManagerContextEditor.SaveLine(1856913));
					context |= (uint)(ConnectionSite.DisposeMethod(bitmap, col - PaneManagerContextEditor.SaveLine(1856917), row - PaneManagerContextEditor.SaveLine(1856921)) << PaneManagerContextEditor.SaveLine(1856925));
					context |= (uint)(ConnectionSite.DisposeMethod(bitmap, col + (sbyte)parameters.childVariable[PaneManagerContextEditor.SaveLine(1856929)], row + (sbyte)parameters.childVariable[PaneManagerContextEditor.SaveLine(1856933)]) << PaneManagerContextEditor.SaveLine(1856937));
					// The assembled index picks the context byte; an index at or beyond
					// contexts.Length throws, which is why the array size must match this
					// neighbourhood.
					int pixel = EditorStream.ReplaceComponent(decoder, ref contexts[(int)context]);
					// Stores the pixel at (col, row) immediately, so the next pixel's left-hand
					// neighbours include it.
					int status = ConnectionSite.ExitAssistant(bitmap, col, row, pixel);
				}
			}

			// Fixed return value; per-pixel results are not checked here.
			return PaneManagerContextEditor.SaveLine(1856949);
		}

		/// <summary>
		/// Same packed-byte scheme as NavigateXmlFile, but the starting context shifts each
		/// reference word right before masking, taking other bits of the earlier rows; the
		/// per-pixel loop and the byte store work the same way.
		/// </summary>
		internal static int RebuildAddin(PackageInfo decoder, ConnectionSite bitmap, byte[] contexts)
		{
			int width = bitmap.lineAvailable;
			int height = bitmap.managerInitialized;
			int stride = bitmap.activeMessage;
			byte[] data = bitmap.lastPropStore;
			for (int row = PaneManagerContextEditor.SaveLine(1856953); row < height; row += PaneManagerContextEditor.SaveLine(1857149))
			{
				int paddedWidth = width + PaneManagerContextEditor.SaveLine(1856957) & PaneManagerContextEditor.SaveLine(1856961);
				uint line1 = (uint)(row >= PaneManagerContextEditor.SaveLine(1856965) ? data[(row - PaneManagerContextEditor.SaveLine(1856973)) * stride] : PaneManagerContextEditor.SaveLine(1856969));
				uint line2 = (uint)(row >= PaneManagerContextEditor.SaveLine(1856977) ? data[(row - PaneManagerContextEditor.SaveLine(1856985)) * stride] << PaneManagerContextEditor.SaveLine(1856989) : PaneManagerContextEditor.SaveLine(1856981));
				// Shifting before masking lets the starting context take bits from further inside
				// the first reference bytes than NavigateXmlFile does.
				uint context = line1 >> PaneManagerContextEditor.SaveLine(1856993) & (uint)PaneManagerContextEditor.SaveLine(1856997) | line2 >> PaneManagerContextEditor.SaveLine(1857001) & (uint)PaneManagerContextEditor.SaveLine(1857005);
				for (int col = PaneManagerContextEditor.SaveLine(1857009); col < paddedWidth; col += PaneManagerContextEditor.SaveLine(1857145))
				{
					byte result = (byte)PaneManagerContextEditor.SaveLine(1857013);
					int minorWidth = width - col > PaneManagerContextEditor.SaveLine(1857017) ? PaneManagerContextEditor.SaveLine(1857021) : width - col;
					// As in NavigateXmlFile, line1 is topped up before the bit loop so lookahead
					// bits are present while the group decodes.
					if ((row < PaneManagerContextEditor.SaveLine(1857025) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1857029))
					{
						line1 = line1 << PaneManagerContextEditor.SaveLine(1857033) | (uint)(col + PaneManagerContextEditor.SaveLine(1857037) < width ? data[(row - PaneManagerContextEditor.SaveLine(1857045)) * stride + (col >> PaneManagerContextEditor.SaveLine(1857049)) + PaneManagerContextEditor.SaveLine(1857053)] : PaneManagerContextEditor.SaveLine(1857041));
					}

					if ((row < PaneManagerContextEditor.SaveLine(1857057) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1857061))
					{
						line2 = line2 << PaneManagerContextEditor.SaveLine(1857065) | (uint)(col + PaneManagerContextEditor.SaveLine(1857069) < width ? data[(row - PaneManagerContextEditor.SaveLine(1857077)) * stride + (col >> PaneManagerContextEditor.SaveLine(1857081)) + PaneManagerContextEditor.SaveLine(1857085)] << PaneManagerContextEditor.SaveLine(1857089) : PaneManagerContextEditor.SaveLine(1857073));
					}

					for (int bit = PaneManagerContextEditor.SaveLine(1857093); bit < minorWidth; bit += PaneManagerContextEditor.SaveLine(1857137))
					{
						// One context byte per pixel; contexts must be sized for this method's
						// index range.
						int pixel = EditorStream.ReplaceComponent(decoder, ref contexts[(int)context]);
						result = (byte)(result | pixel << (PaneManagerContextEditor.SaveLine(1857097) - bit & PaneManagerContextEditor.SaveLine(1857101)));
						// The slide repeats the NavigateXmlFile pattern with its own masks and
						// shifts, keeping the context aligned with the current column.
						context = (context & (uint)PaneManagerContextEditor.SaveLine(1857105)) << PaneManagerContextEditor.SaveLine(1857109) | (uint)pixel | line1 >> (PaneManagerContextEditor.SaveLine(1857113) - bit & PaneManagerContextEditor.SaveLine(1857117)) & (uint)PaneManagerContextEditor.SaveLine(1857121) | line2 >> (PaneManagerContextEditor.SaveLine(1857125) - bit & PaneManagerContextEditor.SaveLine(1857129)) & (uint)PaneManagerContextEditor.SaveLine(1857133);
					}

					// Writes the finished byte; the column step and col >> shift must agree so
					// that each group maps to exactly one byte.
					data[row * stride + (col >> PaneManagerContextEditor.SaveLine(1857141))] = result;
				}
			}

			return PaneManagerContextEditor.SaveLine(1857153);
		}

		/// <summary>
		/// Structurally the same as RebuildAddin; only the fixed values passed to
		/// PaneManagerContextEditor.SaveLine differ, which changes which reference bits and how
		/// many context bits it uses.
		/// </summary>
		internal static int ReplaceComponent(PackageInfo decoder, ConnectionSite bitmap, byte[] contexts)
		{
			int width = bitmap.lineAvailable;
			int height = bitmap.managerInitialized;
			int stride = bitmap.activeMessage;
			byte[] data = bitmap.lastPropStore;
			for (int row = PaneManagerContextEditor.SaveLine(1857157); row < height; row += PaneManagerContextEditor.SaveLine(1857353))
			{
				int paddedWidth = width + PaneManagerContextEditor.SaveLine(1857161) & PaneManagerContextEditor.SaveLine(1857165);
				uint line1 = (uint)(row >= PaneManagerContextEditor.SaveLine(1857169) ? data[(row - PaneManagerContextEditor.SaveLine(1857177)) * stride] : PaneManagerContextEditor.SaveLine(1857173));
				uint line2 = (uint)(row >= PaneManagerContextEditor.SaveLine(1857181) ? data[(row - PaneManagerContextEditor.SaveLine(1857189)) * stride] << PaneManagerContextEditor.SaveLine(1857193) : PaneManagerContextEditor.SaveLine(1857185));
				// The starting context draws masked bits from both reference words, like
				// RebuildAddin, with this method's own shifts.
				uint context = line1 >> PaneManagerContextEditor.SaveLine(1857197) & (uint)PaneManagerContextEditor.SaveLine(1857201) | line2 >> PaneManagerContextEditor.SaveLine(1857205) & (uint)PaneManagerContextEditor.SaveLine(1857209);
				for (int col = PaneManagerContextEditor.SaveLine(1857213); col < paddedWidth; col += PaneManagerContextEditor.SaveLine(1857349))
				{
					byte result = (byte)PaneManagerContextEditor.SaveLine(1857217);
					int minorWidth = width - col > PaneManagerContextEditor.SaveLine(1857221) ? PaneManagerContextEditor.SaveLine(1857225) : width - col;
					if ((row < PaneManagerContextEditor.SaveLine(1857229) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1857233))
					{
						line1 = line1 << PaneManagerContextEditor.SaveLine(1857237) | (uint)(col + PaneManagerContextEditor.SaveLine(1857241) < width ? data[(row - PaneManagerContextEditor.SaveLine(1857249)) * stride + (col >> PaneManagerContextEditor.SaveLine(1857253)) + PaneManagerContextEditor.SaveLine(1857257)] : PaneManagerContextEditor.SaveLine(1857245));
					}

					if ((row < PaneManagerContextEditor.SaveLine(1857261) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1857265))
					{
						line2 = line2 << PaneManagerContextEditor.SaveLine(1857269) | (uint)(col + PaneManagerContextEditor.SaveLine(1857273) < width ? data[(row - PaneManagerContextEditor.SaveLine(1857281)) * stride + (col >> PaneManagerContextEditor.SaveLine(1857285)) + PaneManagerContextEditor.SaveLine(1857289)] << PaneManagerContextEditor.SaveLine(1857293) : PaneManagerContextEditor.SaveLine(1857277));
					}

					for (int bit = PaneManagerContextEditor.SaveLine(1857297); bit < minorWidth; bit += PaneManagerContextEditor.SaveLine(1857341))
					{
						int pixel = EditorStream.ReplaceComponent(decoder, ref contexts[(int)context]);
						result = (byte)(result | pixel << (PaneManagerContextEditor.SaveLine(1857301) - bit & PaneManagerContextEditor.SaveLine(1857305)));
						// Each pixel's context again comes from the masked old context, the new
						// pixel in the low bit, and column-aligned reference bits.
						context = (context & (uint)PaneManagerContextEditor.SaveLine(1857309)) << PaneManagerContextEditor.SaveLine(1857313) | (uint)pixel | line1 >> (PaneManagerContextEditor.SaveLine(1857317) - bit & PaneManagerContextEditor.SaveLine(1857321)) & (uint)PaneManagerContextEditor.SaveLine(1857325) | line2 >> (PaneManagerContextEditor.SaveLine(1857329) - bit & PaneManagerContextEditor.SaveLine(1857333)) & (uint)PaneManagerContextEditor.SaveLine(1857337);
					}

					// Each column step fills one byte, so the loop writes ceil-style padded bytes
					// up to paddedWidth.
					data[row * stride + (col >> PaneManagerContextEditor.SaveLine(1857345))] = result;
				}
			}

			// Fixed return value, as in the other packed decoders.
			return PaneManagerContextEditor.SaveLine(1857357);
		}

		/// <summary>
		/// Packed variant whose context takes two separate bit fields of line1 plus one field of
		/// line2, both when a row starts and on every pixel, so more of the context comes from the
		/// row held in line1.
		/// </summary>
		internal static int AttachDrive(PackageInfo decoder, ConnectionSite bitmap, byte[] contexts)
		{
			int width = bitmap.lineAvailable;
			int height = bitmap.managerInitialized;
			int stride = bitmap.activeMessage;
			byte[] data = bitmap.lastPropStore;
			for (int row = PaneManagerContextEditor.SaveLine(1857361); row < height; row += PaneManagerContextEditor.SaveLine(1857577))
			{
				int paddedWidth = width + PaneManagerContextEditor.SaveLine(1857365) & PaneManagerContextEditor.SaveLine(1857369);
				uint line1 = (uint)(row >= PaneManagerContextEditor.SaveLine(1857373) ? data[(row - PaneManagerContextEditor.SaveLine(1857381)) * stride] : PaneManagerContextEditor.SaveLine(1857377));
				uint line2 = (uint)(row >= PaneManagerContextEditor.SaveLine(1857385) ? data[(row - PaneManagerContextEditor.SaveLine(1857393)) * stride] << PaneManagerContextEditor.SaveLine(1857397) : PaneManagerContextEditor.SaveLine(1857389));
				// Three masked fields are combined here, two of them from line1 at different
				// shifts.
				uint context = line1 >> PaneManagerContextEditor.SaveLine(1857401) & (uint)PaneManagerContextEditor.SaveLine(1857405) | line1 >> PaneManagerContextEditor.SaveLine(1857409) & (uint)PaneManagerContextEditor.SaveLine(1857413) | line2 >> PaneManagerContextEditor.SaveLine(1857417) & (uint)PaneManagerContextEditor.SaveLine(1857421);
				for (int col = PaneManagerContextEditor.SaveLine(1857425); col < paddedWidth; col += PaneManagerContextEditor.SaveLine(1857573))
				{
					byte result = (byte)PaneManagerContextEditor.SaveLine(1857429);
					int minorWidth = width - col > PaneManagerContextEditor.SaveLine(1857433) ? PaneManagerContextEditor.SaveLine(1857437) : width - col;
					if ((row < PaneManagerContextEditor.SaveLine(1857441) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1857445))
					{
						line1 = line1 << PaneManagerContextEditor.SaveLine(1857449) | (uint)(col + PaneManagerContextEditor.SaveLine(1857453) < width ? data[(row - PaneManagerContextEditor.SaveLine(1857461)) * stride + (col >> PaneManagerContextEditor.SaveLine(1857465)) + PaneManagerContextEditor.SaveLine(1857469)] : PaneManagerContextEditor.SaveLine(1857457));
					}

					if ((row < PaneManagerContextEditor.SaveLine(1857473) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1857477))
					{
						line2 = line2 << PaneManagerContextEditor.SaveLine(1857481) | (uint)(col + PaneManagerContextEditor.SaveLine(1857485) < width ? data[(row - PaneManagerContextEditor.SaveLine(1857493)) * stride + (col >> PaneManagerContextEditor.SaveLine(1857497)) + PaneManagerContextEditor.SaveLine(1857501)] << PaneManagerContextEditor.SaveLine(1857505) : PaneManagerContextEditor.SaveLine(1857489));
					}

					for (int bit = PaneManagerContextEditor.SaveLine(1857509); bit < minorWidth; bit += PaneManagerContextEditor.SaveLine(1857565))
					{
						int pixel = EditorStream.ReplaceComponent(decoder, ref contexts[(int)context]);
						result = (byte)(result | pixel << (PaneManagerContextEditor.SaveLine(1857513) - bit & PaneManagerContextEditor.SaveLine(1857517)));
						// Two separate line1 extracts follow the column, each with its own shift
						// and mask, next to one line2 extract.
						context = (context & (uint)PaneManagerContextEditor.SaveLine(1857521)) << PaneManagerContextEditor.SaveLine(1857525) | (uint)pixel | line1 >> (PaneManagerContextEditor.SaveLine(1857529) - bit & PaneManagerContextEditor.SaveLine(1857533)) & (uint)PaneManagerContextEditor.SaveLine(1857537) | line1 >> (PaneManagerContextEditor.SaveLine(1857541) - bit & PaneManagerContextEditor.SaveLine(1857545)) & (uint)PaneManagerContextEditor.SaveLine(1857549) | line2 >> (PaneManagerContextEditor.SaveLine(1857553) - bit & PaneManagerContextEditor.SaveLine(1857557)) & (uint)PaneManagerContextEditor.SaveLine(1857561);
					}

					// Byte store as in the other packed loops.
					data[row * stride + (col >> PaneManagerContextEditor.SaveLine(1857569))] = result;
				}
			}

			return PaneManagerContextEditor.SaveLine(1857581);
		}

		/// <summary>
		/// Packed variant with only one reference word; line2 does not exist here, so the context
		/// is built from line1 and pixels of the current row alone.
		/// </summary>
		internal static int ToggleDatabase(PackageInfo decoder, ConnectionSite bitmap, byte[] contexts)
		{
			int width = bitmap.lineAvailable;
			int height = bitmap.managerInitialized;
			int stride = bitmap.activeMessage;
			byte[] data = bitmap.lastPropStore;
			for (int row = PaneManagerContextEditor.SaveLine(1857585); row < height; row += PaneManagerContextEditor.SaveLine(1857709))
			{
				int paddedWidth = width + PaneManagerContextEditor.SaveLine(1857589) & PaneManagerContextEditor.SaveLine(1857593);
				uint line1 = (uint)(row >= PaneManagerContextEditor.SaveLine(1857597) ? data[(row - PaneManagerContextEditor.SaveLine(1857605)) * stride] : PaneManagerContextEditor.SaveLine(1857601));
				// With a single reference word the starting context is just one masked field of
				// line1.
				uint context = line1 >> PaneManagerContextEditor.SaveLine(1857609) & (uint)PaneManagerContextEditor.SaveLine(1857613);
				for (int col = PaneManagerContextEditor.SaveLine(1857617); col < paddedWidth; col += PaneManagerContextEditor.SaveLine(1857705))
				{
					byte result = (byte)PaneManagerContextEditor.SaveLine(1857621);
					int minorWidth = width - col > PaneManagerContextEditor.SaveLine(1857625) ? PaneManagerContextEditor.SaveLine(1857629) : width - col;
					if ((row < PaneManagerContextEditor.SaveLine(1857633) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1857637))
					{
						line1 = line1 << PaneManagerContextEditor.SaveLine(1857641) | (uint)(col + PaneManagerContextEditor.SaveLine(1857645) < width ? data[(row - PaneManagerContextEditor.SaveLine(1857653)) * stride + (col >> PaneManagerContextEditor.SaveLine(1857657)) + PaneManagerContextEditor.SaveLine(1857661)] : PaneManagerContextEditor.SaveLine(1857649));
					}

					for (int bit = PaneManagerContextEditor.SaveLine(1857665); bit < minorWidth; bit += PaneManagerContextEditor.SaveLine(1857697))
					{
						int pixel = EditorStream.ReplaceComponent(decoder, ref contexts[(int)context]);
						result = (byte)(result | pixel << (PaneManagerContextEditor.SaveLine(1857669) - bit & PaneManagerContextEditor.SaveLine(1857673)));
						// The slide takes only one reference extract per pixel, from line1.
						context = (context & (uint)PaneManagerContextEditor.SaveLine(1857677)) << PaneManagerContextEditor.SaveLine(1857681) | (uint)pixel | line1 >> (PaneManagerContextEditor.SaveLine(1857685) - bit & PaneManagerContextEditor.SaveLine(1857689)) & (uint)PaneManagerContextEditor.SaveLine(1857693);
					}

					// Whole-byte store, as in the other packed decoders.
					data[row * stride + (col >> PaneManagerContextEditor.SaveLine(1857701))] = result;
				}
			}

			return PaneManagerContextEditor.SaveLine(1857713);
		}

		/// <summary>
		/// Per-pixel decoder with ten neighbour terms, one placed by an adaptive offset from
		/// parameters.childVariable; unlike DisposeMethod and the others below, it has no per-row
		/// copy path and decodes every row.
		/// </summary>
		internal static int EditConfig(DatabaseLoader parameters, PackageInfo decoder, ConnectionSite bitmap, byte[] contexts)
		{
			int width = bitmap.lineAvailable;
			for (int height = bitmap.managerInitialized, row = PaneManagerContextEditor.SaveLine(1857717); row < height; row += PaneManagerContextEditor.SaveLine(1857829))
			{
				for (int col = PaneManagerContextEditor.SaveLine(1857721); col < width; col += PaneManagerContextEditor.SaveLine(1857825))
				{
					// The context starts from a fixed value and neighbours are ORed in at their
					// shifts.
					uint context = (uint)PaneManagerContextEditor.SaveLine(1857725);
					context |= (uint)ConnectionSite.DisposeMethod(bitmap, col - PaneManagerContextEditor.SaveLine(1857729), row);
					context |= (uint)(ConnectionSite.DisposeMethod(bitmap, col - PaneManagerContextEditor.SaveLine(1857733), row) << PaneManagerContextEditor.SaveLine(1857737));
					context |= (uint)(ConnectionSite.DisposeMethod(bitmap, col - PaneManagerContextEditor.SaveLine(1857741), row) << PaneManagerContextEditor.SaveLine(1857745));
					context |= (uint)(ConnectionSite.DisposeMethod(bitmap, col - PaneManagerContextEditor.SaveLine(1857749), row) << PaneManagerContextEditor.SaveLine(1857753));
					// Adaptive neighbour with signed offsets from the first childVariable pair,
					// e.g. byte 254 read as -2.
					context |= (uint)(ConnectionSite.DisposeMethod(bitmap, col + (sbyte)parameters.childVariable[PaneManagerContextEditor.SaveLine(1857757)], row + (sbyte)parameters.childVariable[PaneManagerContextEditor.SaveLine(1857761)]) << PaneManagerContextEditor.SaveLine(1857765));
					// The terms after the adaptive one read rows above at fixed offsets.
					context |= (uint)(ConnectionSite.DisposeMethod(bitmap, col + PaneManagerContextEditor.SaveLine(1857769), row - PaneManagerContextEditor.SaveLine(1857773)) << PaneManagerContextEditor.SaveLine(1857777));
					context |= (uint)(ConnectionSite.DisposeMethod(bitmap, col, row - PaneManagerContextEditor.SaveLine(1857781)) << PaneManagerContextEditor.SaveLine(1857785));
					context |= (uint)(ConnectionSite.DisposeMethod(bitmap, col - PaneManagerContextEditor.SaveLine(1857789), row - PaneManagerContextEditor.SaveLine(1857793)) << PaneManagerContextEditor.SaveLine(1857797));
					context |= (uint)(ConnectionSite.DisposeMethod(bitmap, col - PaneManagerContextEditor.SaveLine(1857801), row - PaneManagerContextEditor.SaveLine(1857805)) << PaneManagerContextEditor.SaveLine(1857809));
					context |= (uint)(ConnectionSite.DisposeMethod(bitmap, col - PaneManagerContextEditor.SaveLine(1857813), row - PaneManagerContextEditor.SaveLine(1857817)) << PaneManagerContextEditor.SaveLine(1857821));
					// Context lookup and decode, one per pixel.
					int pixel = EditorStream.ReplaceComponent(decoder, ref contexts[(int)context]);
					// Stores the pixel at once so it can serve as a left neighbour for the next
					// column.
					int status = ConnectionSite.ExitAssistant(bitmap, col, row, pixel);
				}
			}

			return PaneManagerContextEditor.SaveLine(1857833);
		}

		/// <summary>
		/// Fills a row without decoding by copying bytes. For most rows it copies stride bytes from
		/// the row a fixed offset above; when row equals the fixed value it instead clears stride
		/// bytes starting at a fixed index. It works on whole bytes, so padding bits at the row end
		/// are copied or cleared along with the pixels.
		/// </summary>
		internal static void RemoveProcess(ConnectionSite bitmap, int row)
		{
			if (row == PaneManagerContextEditor.SaveLine(1857837))
			{
				System.Array.Clear((System.Array)bitmap.lastPropStore, PaneManagerContextEditor.SaveLine(1857841), bitmap.activeMessage);
			}
			else
			{
				// Source and target are distinct row slices of the same array, each stride bytes
				// long, so no other row is touched.
				System.Buffer.BlockCopy((System.Array)bitmap.lastPropStore, (row - PaneManagerContextEditor.SaveLine(1857845)) * bitmap.activeMessage, (System.Array)bitmap.lastPropStore, row * bitmap.activeMessage, bitmap.activeMessage);
			}
		}

		/// <summary>
		/// Per-pixel decoder for template 0 in ReduceDialog. Every row first decodes a flag from
		/// one fixed context and XORs it into typical; when typical equals the fixed value the row
		/// is decoded with sixteen neighbour terms, four of them adaptive, otherwise RemoveProcess
		/// copies the earlier row. That one flag context must not collide with indexes the pixel
		/// contexts use.
		/// </summary>
		internal static int DisposeMethod(DatabaseLoader parameters, PackageInfo decoder, ConnectionSite bitmap, byte[] contexts)
		{
			int width = bitmap.lineAvailable;
			// typical is declared in the loop header, so it carries over from row to row.
			for (int height = bitmap.managerInitialized, typical = PaneManagerContextEditor.SaveLine(1857849), row = PaneManagerContextEditor.SaveLine(1857853); row < height; row += PaneManagerContextEditor.SaveLine(1858037))
			{
				// XOR makes the flag a toggle: a decoded 0 keeps the previous row's state and a 1
				// flips its lowest bit, e.g. flags 1, 0, 1 flip, keep, then flip back.
				typical ^= EditorStream.ReplaceComponent(decoder, ref contexts[PaneManagerContextEditor.SaveLine(1857857)]);
				if (typical == PaneManagerContextEditor.SaveLine(1857861))
				{
					for (int col = PaneManagerContextEditor.SaveLine(1857865); col < width; col += PaneManagerContextEditor.SaveLine(1858033))
					{
						// Here the context starts with the first neighbour itself rather than
						// ORing into a fixed starting value.
						uint context = (uint)ConnectionSite.DisposeMethod(bitmap, col - PaneManagerContextEditor.SaveLine(1857869), row);
						context |= (uint)(ConnectionSite.DisposeMethod(bitmap, col - PaneManagerContextEditor.SaveLine(1857873), row) << PaneManagerContextEditor.SaveLine(1857877));
						context |= (uint)(ConnectionSite.DisposeMethod(bitmap, col - PaneManagerContextEditor.SaveLine(1857881), row) << PaneManagerContextEditor.SaveLine(1857885));
						context |= (uint)(ConnectionSite.DisposeMethod(bitmap, col - PaneManagerContextEditor.SaveLine(1857889), row) << PaneManagerContextEditor.SaveLine(1857893));
						// First of four adaptive neighbours, with offsets taken from childVariable
						// as signed bytes.
						context |= (uint)(ConnectionSite.DisposeMethod(bitmap, col + (sbyte)parameters.childVariable[PaneManagerContextEditor.SaveLine(1857897)], row + (sbyte)parameters.childVariable[PaneManagerContextEditor.SaveLine(1857901)]) << PaneManagerContextEditor.SaveLine(1857905));
						context |= (uint)(ConnectionSite.DisposeMethod(bitmap, col + PaneManagerContextEditor.SaveLine(1857909), row - PaneManagerContextEditor.SaveLine(1857913)) << PaneManagerContextEditor.SaveLine(1857917));
						context |= (uint)(ConnectionSite.DisposeMethod(bitmap, col + PaneManagerContextEditor.SaveLine(1857921), row - PaneManagerContextEditor.SaveLine(1857925)) << PaneManagerContextEditor.SaveLine(1857929));
						context |= (uint)(ConnectionSite.DisposeMethod(bitmap, col, row - PaneManagerContextEditor.SaveLine(1857933)) << PaneManagerContextEditor.SaveLine(1857937));
						context |= (uint)(ConnectionSite.DisposeMethod(bitmap, col - PaneManagerContextEditor.SaveLine(1857941), row - PaneManagerContextEditor.SaveLine(1857945)) << PaneManagerContextEditor.SaveLine(1857949));
						context |= (uint)(ConnectionSite.DisposeMethod(bitmap, col - PaneManagerContextEditor.SaveLine(1857953), row - PaneManagerContextEditor.SaveLine(1857957)) << PaneManagerContextEditor.SaveLine(1857961));
						context |= (uint)(ConnectionSite.DisposeMethod(bitmap, col + (sbyte)parameters.childVariable[PaneManagerContextEditor.SaveLine(1857965)], row + (sbyte)parameters.childVariable[PaneManagerContextEditor.SaveLine(1857969)]) << PaneManagerContextEditor.SaveLine(1857973));
						context |= (uint)(ConnectionSite.DisposeMethod(bitmap, col + (sbyte)parameters.childVariable[PaneManagerContextEditor.SaveLine(1857977)], row + (sbyte)parameters.childVariable[PaneManagerContextEditor.SaveLine(1857981)]) << PaneManagerContextEditor.SaveLine(1857985));
						context |= (uint)(ConnectionSite.DisposeMethod(bitmap, col + PaneManagerContextEditor.SaveLine(1857989), row - PaneManagerContextEditor.SaveLine(1857993)) << PaneManagerContextEditor.SaveLine(1857997));
						context |= (uint)(ConnectionSite.DisposeMethod(bitmap, col, row - PaneManagerContextEditor.SaveLine(1858001)) << PaneManagerContextEditor.SaveLine(1858005));
						context |= (uint)(ConnectionSite.DisposeMethod(bitmap, col - PaneManagerContextEditor.SaveLine(1858009), row - PaneManagerContextEditor.SaveLine(1858013)) << PaneManagerContextEditor.SaveLine(1858017));
						context |= (uint)(ConnectionSite.DisposeMethod(bitmap, col + (sbyte)parameters.childVariable[PaneManagerContextEditor.SaveLine(1858021)], row + (sbyte)parameters.childVariable[PaneManagerContextEditor.SaveLine(1858025)]) << PaneManagerContextEditor.SaveLine(1858029));
						// The rebuilt index selects a context byte for this pixel.
						int pixel = EditorStream.ReplaceComponent(decoder, ref contexts[(int)context]);
						// The stored pixel feeds later neighbour reads in the same row; the value
						// returned by the store is ignored.
						ConnectionSite.ExitAssistant(bitmap, col, row, pixel);
					}
				}
				else
				{
					// Rows skipped this way consume no pixel decodes, only the flag decoded above.
					RemoveProcess(bitmap, row);
				}
			}

			// Fixed return value.
			return PaneManagerContextEditor.SaveLine(1858041);
		}

		/// <summary>
		/// Per-pixel decoder for template 1 in ReduceDialog, with the same per-row flag and copy
		/// path as DisposeMethod but thirteen neighbour terms, only one of them adaptive.
		/// </summary>
		internal static int ExitAssistant(DatabaseLoader parameters, PackageInfo decoder, ConnectionSite bitmap, byte[] contexts)
		{
			int width = bitmap.lineAvailable;
			for (int height = bitmap.managerInitialized, typical = PaneManagerContextEditor.SaveLine(1858045), row = PaneManagerContextEditor.SaveLine(1858049); row < height; row += PaneManagerContextEditor.SaveLine(1858201))
			{
				// Same toggle as in DisposeMethod: a decoded 1 flips the row state, a 0 keeps it.
				typical ^= EditorStream.ReplaceComponent(decoder, ref contexts[PaneManagerContextEditor.SaveLine(1858053)]);
				if (typical == PaneManagerContextEditor.SaveLine(1858057))
				{
					for (int col = PaneManagerContextEditor.SaveLine(1858061); col < width; col += PaneManagerContextEditor.SaveLine(1858197))
					{
						uint context = (uint)ConnectionSite.DisposeMethod(bitmap, col - PaneManagerContextEditor.SaveLine(1858065), row);
						context |= (uint)(ConnectionSite.DisposeMethod(bitmap, col - PaneManagerContextEditor.SaveLine(1858069), row) << PaneManagerContextEditor.SaveLine(1858073));
						context |= (uint)(ConnectionSite.DisposeMethod(bitmap, col - PaneManagerContextEditor.SaveLine(1858077), row) << PaneManagerContextEditor.SaveLine(1858081));
						// The single adaptive neighbour uses the first childVariable pair as
						// signed offsets.
						context |= (uint)(ConnectionSite.DisposeMethod(bitmap, col + (sbyte)parameters.childVariable[PaneManagerContextEditor.SaveLine(1858085)], row + (sbyte)parameters.childVariable[PaneManagerContextEditor.SaveLine(1858089)]) << PaneManagerContextEditor.SaveLine(1858093));
						context |= (uint)(ConnectionSite.DisposeMethod(bitmap, col + PaneManagerContextEditor.SaveLine(1858097), row - PaneManagerContextEditor.SaveLine(1858101)) << PaneManagerContextEditor.SaveLine(1858105));
						context |= (uint)(ConnectionSite.DisposeMethod(bitmap, col + PaneManagerContextEditor.SaveLine(1858109), row - PaneManagerContextEditor.SaveLine(1858113)) << PaneManagerContextEditor.SaveLine(1858117));
						context |= (uint)(ConnectionSite.DisposeMethod(bitmap, col, row - PaneManagerContextEditor.SaveLine(1858121)) << PaneManagerContextEditor.SaveLine(1858125));
						context |= (uint)(ConnectionSite.DisposeMethod(bitmap, col - PaneManagerContextEditor.SaveLine(1858129), row - PaneManagerContextEditor.SaveLine(1858133)) << PaneManagerContextEditor.SaveLine(1858137));
						context |= (uint)(ConnectionSite.DisposeMethod(bitmap, col - PaneManagerContextEditor.SaveLine(1858141), row - PaneManagerContextEditor.SaveLine(1858145)) << PaneManagerContextEditor.SaveLine(1858149));
						context |= (uint)(ConnectionSite.DisposeMethod(bitmap, col + PaneManagerContextEditor.SaveLine(1858153), row - PaneManagerContextEditor.SaveLine(1858157)) << PaneManagerContextEditor.SaveLine(1858161));
						context |= (uint)(ConnectionSite.DisposeMethod(bitmap, col + PaneManagerContextEditor.SaveLine(1858165), row - PaneManagerContextEditor.SaveLine(1858169)) << PaneManagerContextEditor.SaveLine(1858173));
						context |= (uint)(ConnectionSite.DisposeMethod(bitmap, col, row - PaneManagerContextEditor.SaveLine(1858177)) << PaneManagerContextEditor.SaveLine(1858181));
						context |= (uint)(ConnectionSite.DisposeMethod(bitmap, col - PaneManagerContextEditor.SaveLine(1858185), row - PaneManagerContextEditor.SaveLine(1858189)) << PaneManagerContextEditor.SaveLine(1858193));
						// Thirteen terms give a smaller index range than the sixteen-term
						// decoders, so a smaller context array suffices.
						int pixel = EditorStream.ReplaceComponent(decoder, ref contexts[(int)context]);
						// Stores the pixel; the return value is not used.
						ConnectionSite.ExitAssistant(bitmap, col, row, pixel);
					}
				}
				else
				{
					// Rows marked by the flag are copied instead of decoded.
					RemoveProcess(bitmap, row);
				}
			}

			// Fixed return value.
			return PaneManagerContextEditor.SaveLine(1858205);
		}

		/// <summary>
		/// Per-pixel decoder for template 2 in ReduceDialog: the same flag and copy path, with ten
		/// neighbour terms and one adaptive offset.
		/// </summary>
		internal static int EditSymbol(DatabaseLoader parameters, PackageInfo decoder, ConnectionSite bitmap, byte[] contexts)
		{
			int width = bitmap.lineAvailable;
			for (int height = bitmap.managerInitialized, typical = PaneManagerContextEditor.SaveLine(1858209), row = PaneManagerContextEditor.SaveLine(1858213); row < height; row += PaneManagerContextEditor.SaveLine(1858333))
			{
				// Flag decoded from its own fixed context and XORed into the carried state.
				typical ^= EditorStream.ReplaceComponent(decoder, ref contexts[PaneManagerContextEditor.SaveLine(1858217)]);
				if (typical == PaneManagerContextEditor.SaveLine(1858221))
				{
					for (int col = PaneManagerContextEditor.SaveLine(1858225); col < width; col += PaneManagerContextEditor.SaveLine(1858329))
					{
						uint context = (uint)ConnectionSite.DisposeMethod(bitmap, col - PaneManagerContextEditor.SaveLine(1858229), row);
						context |= (uint)(ConnectionSite.DisposeMethod(bitmap, col - PaneManagerContextEditor.SaveLine(1858233), row) << PaneManagerContextEditor.SaveLine(1858237));
						// Adaptive neighbour from the first childVariable pair, read as signed
						// bytes.
						context |= (uint)(ConnectionSite.DisposeMethod(bitmap, col + (sbyte)parameters.childVariable[PaneManagerContextEditor.SaveLine(1858241)], row + (sbyte)parameters.childVariable[PaneManagerContextEditor.SaveLine(1858245)]) << PaneManagerContextEditor.SaveLine(1858249));
						context |= (uint)(ConnectionSite.DisposeMethod(bitmap, col + PaneManagerContextEditor.SaveLine(1858253), row - PaneManagerContextEditor.SaveLine(1858257)) << PaneManagerContextEditor.SaveLine(1858261));
						context |= (uint)(ConnectionSite.DisposeMethod(bitmap, col, row - PaneManagerContextEditor.SaveLine(1858265)) << PaneManagerContextEditor.SaveLine(1858269));
						context |= (uint)(ConnectionSite.DisposeMethod(bitmap, col - PaneManagerContextEditor.SaveLine(1858273), row - PaneManagerContextEditor.SaveLine(1858277)) << PaneManagerContextEditor.SaveLine(1858281));
						context |= (uint)(ConnectionSite.DisposeMethod(bitmap, col - PaneManagerContextEditor.SaveLine(1858285), row - PaneManagerContextEditor.SaveLine(1858289)) << PaneManagerContextEditor.SaveLine(1858293));
						context |= (uint)(ConnectionSite.DisposeMethod(bitmap, col + PaneManagerContextEditor.SaveLine(1858297), row - PaneManagerContextEditor.SaveLine(1858301)) << PaneManagerContextEditor.SaveLine(1858305));
						context |= (uint)(ConnectionSite.DisposeMethod(bitmap, col, row - PaneManagerContextEditor.SaveLine(1858309)) << PaneManagerContextEditor.SaveLine(1858313));
						context |= (uint)(ConnectionSite.DisposeMethod(bitmap, col - PaneManagerContextEditor.SaveLine(1858317), row - PaneManagerContextEditor.SaveLine(1858321)) << PaneManagerContextEditor.SaveLine(1858325));
						// The ten-term index addresses the context byte for this pixel.
						int pixel = EditorStream.ReplaceComponent(decoder, ref contexts[(int)context]);
						int status = ConnectionSite.ExitAssistant(bitmap, col, row, pixel);
					}
				}
				else
				{
					// The copy path keeps this row equal to the earlier one.
					RemoveProcess(bitmap, row);
				}
			}

			// Fixed return value.
			return PaneManagerContextEditor.SaveLine(1858337);
		}

		/// <summary>
		/// Per-pixel decoder for template 3 in ReduceDialog with ten neighbour terms, one adaptive,
		/// and the same flag and copy path. Unlike the other three, it checks each value from
		/// EditorStream.ReplaceComponent and stops early when it falls below a fixed threshold;
		/// rows already written stay in the bitmap and later rows are left untouched.
		/// </summary>
		internal static int AttachNetwork(DatabaseLoader parameters, PackageInfo decoder, ConnectionSite bitmap, byte[] contexts)
		{
			int width = bitmap.lineAvailable;
			for (int height = bitmap.managerInitialized, typical = PaneManagerContextEditor.SaveLine(1858341), row = PaneManagerContextEditor.SaveLine(1858345); row < height; row += PaneManagerContextEditor.SaveLine(1858477))
			{
				// The flag is decoded separately so it can be checked before it changes the
				// carried state.
				int typicalBit = EditorStream.ReplaceComponent(decoder, ref contexts[PaneManagerContextEditor.SaveLine(1858349)]);
				// A value below the threshold returns a distinct fixed result right away, before
				// typical is modified.
				if (typicalBit < PaneManagerContextEditor.SaveLine(1858353)) return PaneManagerContextEditor.SaveLine(1858357);
				// Only a value that passed the check toggles the row state.
				typical ^= typicalBit;
				if (typical == PaneManagerContextEditor.SaveLine(1858361))
				{
					for (int col = PaneManagerContextEditor.SaveLine(1858365); col < width; col += PaneManagerContextEditor.SaveLine(1858473))
					{
						uint context = (uint)ConnectionSite.DisposeMethod(bitmap, col - PaneManagerContextEditor.SaveLine(1858369), row);
						context |= (uint)(ConnectionSite.DisposeMethod(bitmap, col - PaneManagerContextEditor.SaveLine(1858373), row) << PaneManagerContextEditor.SaveLine(1858377));
						context |= (uint)(ConnectionSite.DisposeMethod(bitmap, col - PaneManagerContextEditor.SaveLine(1858381), row) << PaneManagerContextEditor.SaveLine(1858385));
						context |= (uint)(ConnectionSite.DisposeMethod(bitmap, col - PaneManagerContextEditor.SaveLine(1858389), row) << PaneManagerContextEditor.SaveLine(1858393));
						// Adaptive neighbour with signed offsets from childVariable.
						context |= (uint)(ConnectionSite.DisposeMethod(bitmap, col + (sbyte)parameters.childVariable[PaneManagerContextEditor.SaveLine(1858397)], row + (sbyte)parameters.childVariable[PaneManagerContextEditor.SaveLine(1858401)]) << PaneManagerContextEditor.SaveLine(1858405));
						context |= (uint)(ConnectionSite.DisposeMethod(bitmap, col + PaneManagerContextEditor.SaveLine(1858409), row - PaneManagerContextEditor.SaveLine(1858413)) << PaneManagerContextEditor.SaveLine(1858417));
						context |= (uint)(ConnectionSite.DisposeMethod(bitmap, col, row - PaneManagerContextEditor.SaveLine(1858421)) << PaneManagerContextEditor.SaveLine(1858425));
						context |= (uint)(ConnectionSite.DisposeMethod(bitmap, col - PaneManagerContextEditor.SaveLine(1858429), row - PaneManagerContextEditor.SaveLine(1858433)) << PaneManagerContextEditor.SaveLine(1858437));
						context |= (uint)(ConnectionSite.DisposeMethod(bitmap, col - PaneManagerContextEditor.SaveLine(1858441), row - PaneManagerContextEditor.SaveLine(1858445)) << PaneManagerContextEditor.SaveLine(1858449));
						context |= (uint)(ConnectionSite.DisposeMethod(bitmap, col - PaneManagerContextEditor.SaveLine(1858453), row - PaneManagerContextEditor.SaveLine(1858457)) << PaneManagerContextEditor.SaveLine(1858461));
						int pixel = EditorStream.ReplaceComponent(decoder, ref contexts[(int)context]);
						// The same threshold check applies per pixel; on failure the current row
						// is left partly decoded.
						if (pixel < PaneManagerContextEditor.SaveLine(1858465)) return PaneManagerContextEditor.SaveLine(1858469);
						// Stores each pixel as soon as it passes the check.
						int status = ConnectionSite.ExitAssistant(bitmap, col, row, pixel);
					}
				}
				else
					RemoveProcess(bitmap, row);
			}

			// Reached only when every flag and pixel passed the check.
			return PaneManagerContextEditor.SaveLine(1858481);
		}

		/// <summary>
		/// Dispatches on the template number that CopyLine parsed into
		/// parameters.managerInitialized, e.g. template 2 runs EditSymbol. Each decoder builds a
		/// different neighbourhood, so the context array passed in must be sized for that template.
		/// </summary>
		internal static int ReduceDialog(DatabaseLoader parameters, PackageInfo decoder, ConnectionSite bitmap, byte[] contexts)
		{
			switch (parameters.managerInitialized)
			{
				case 0:
					return DisposeMethod(parameters, decoder, bitmap, contexts);
				case 1:
					return ExitAssistant(parameters, decoder, bitmap, contexts);
				case 2:
					return EditSymbol(parameters, decoder, bitmap, contexts);
				case 3:
					return AttachNetwork(parameters, decoder, bitmap, contexts);
				// Any template outside 0 to 3 returns a fixed value without touching the bitmap or
				// the decoder.
				default:
					return PaneManagerContextEditor.SaveLine(1858485);
			}
		}

		/// <summary>
		/// Decodes one region segment starting at data[offset] and returns the result of the chosen
		/// decode path. The order matters: bounds checks first, then the header and flags, then
		/// adaptive bytes, then bitmap creation, then decoding, and last the hand-off to
		/// FileConverter.CopyLine, which runs on both decode paths.
		/// </summary>
		internal static int CopyLine(DiskOptions state, SelectionService segment, byte[] data, int offset)
		{
			ServerQueue regionInfo = new ServerQueue();
			// Default adaptive buffer and length; they stay unused when the flags select no
			// adaptive bytes.
			byte[] adaptivePixels = new byte[PaneManagerContextEditor.SaveLine(1858637)];
			int adaptiveLength = PaneManagerContextEditor.SaveLine(1858641);
			DatabaseLoader parameters = new DatabaseLoader();
			// contexts is created only on the second path; the first path never uses it.
			byte[] contexts = null;
			// A segment shorter than the minimum header length is rejected before any byte is
			// read.
			if (segment.lastPropStore < (uint)PaneManagerContextEditor.SaveLine(1858645)) throw new ResourceQueue(string.Format(IconConverterContextEditor.NavigateXmlFile(553855), (object)segment.lineAvailable));
			// The segment must fit inside data after offset. The comparison runs in long so
			// neither the uint length nor data.Length - offset can overflow; e.g. data.Length 100,
			// offset 90 and length 20 throws because 20 > 10.
			if (offset < 0 || (long)(ulong)segment.lastPropStore > (long)data.Length - offset) throw new ResourceQueue(string.Format(IconConverterContextEditor.NavigateXmlFile(553855), (object)segment.lineAvailable));
			// Fills regionInfo from the segment start; its fields later size the bitmap and go to
			// FileConverter.CopyLine.
			SelectionService.DisposeMethod(regionInfo, data, offset);
			// The flags byte sits at a fixed distance after the region header.
			byte flags = data[offset + PaneManagerContextEditor.SaveLine(1858649)];
			// Adaptive bytes are present only when the masked flag bits match the fixed value.
			if ((flags & PaneManagerContextEditor.SaveLine(1858653)) == PaneManagerContextEditor.SaveLine(1858657))
			{
				// Another flag bit picks between two adaptive lengths.
				adaptiveLength = (flags & PaneManagerContextEditor.SaveLine(1858661)) != 0 ? PaneManagerContextEditor.SaveLine(1858669) : PaneManagerContextEditor.SaveLine(1858665);
				// The header plus adaptive bytes must fit inside the segment length, or the copy
				// below would read past it.
				if (PaneManagerContextEditor.SaveLine(1858673) + adaptiveLength > (long)(ulong)segment.lastPropStore) throw new ResourceQueue(string.Format(IconConverterContextEditor.NavigateXmlFile(553855), (object)segment.lineAvailable));
				// Copies the adaptive bytes that follow the flags byte into the temporary buffer.
				System.Buffer.BlockCopy((System.Array)data, offset + PaneManagerContextEditor.SaveLine(1858677), (System.Array)adaptivePixels, PaneManagerContextEditor.SaveLine(1858681), adaptiveLength);
			}

			// Pixel data starts after the fixed header part and the adaptive bytes, if any.
			int dataOffset = offset + PaneManagerContextEditor.SaveLine(1858685) + adaptiveLength;
			// This flag chooses between PackageOptions.AttachNetwork and the context decoder
			// below.
			parameters.lineAvailable = (uint)(flags & PaneManagerContextEditor.SaveLine(1858689)) > (uint)PaneManagerContextEditor.SaveLine(1858693);
			// The template number comes from masking and shifting flags; ReduceDialog and
			// OrderPartition use it.
			parameters.managerInitialized = (flags & PaneManagerContextEditor.SaveLine(1858697)) >> PaneManagerContextEditor.SaveLine(1858701);
			parameters.activeMessage = (uint)((flags & PaneManagerContextEditor.SaveLine(1858705)) >> PaneManagerContextEditor.SaveLine(1858709)) > (uint)PaneManagerContextEditor.SaveLine(1858713);
			// This setting is fixed and does not come from flags.
			parameters.lastPropStore = PaneManagerContextEditor.SaveLine(1858717) != 0;
			// parameters.childVariable must hold at least adaptiveLength bytes; the decoders read
			// adaptive offsets from it.
			System.Buffer.BlockCopy((System.Array)adaptivePixels, PaneManagerContextEditor.SaveLine(1858721), (System.Array)parameters.childVariable, PaneManagerContextEditor.SaveLine(1858725), adaptiveLength);
			// The bitmap is sized from the region header before either decode path runs.
			ConnectionSite bitmap = ConnectionSite.ReplaceComponent(state, regionInfo.lineAvailable, regionInfo.managerInitialized);
			int result;
			if (parameters.lineAvailable)
				result = PackageOptions.AttachNetwork(state, segment, parameters, data, dataOffset, (int)((long)(ulong)segment.lastPropStore - (dataOffset - offset)), bitmap);
			else
			{
				// The context array is sized for the parsed template so every index the decoder
				// builds fits.
				int contextSize = OrderPartition(parameters.managerInitialized);
				contexts = new byte[contextSize];
				// Copies the remaining pixel bytes into their own array so the decoder sees only
				// this segment's data.
				byte[] regionData = new byte[(long)(ulong)segment.lastPropStore - (dataOffset - offset)];
				System.Buffer.BlockCopy((System.Array)data, dataOffset, (System.Array)regionData, PaneManagerContextEditor.SaveLine(1858729), regionData.Length);
				// The decoder reads regionData from the start, and decoding through JoinEmulator
				// consumes it.
				PackageInfo decoder = EditorStream.SaveLine(regionData, PaneManagerContextEditor.SaveLine(1858733));
				result = JoinEmulator(state, segment, parameters, decoder, bitmap, contexts);
			}

			// Hands the finished bitmap and the rest of the region header to
			// FileConverter.CopyLine, using the current entry of state.dataHeader; this runs
			// whatever result the decoding produced.
			FileConverter.CopyLine(state, state.dataHeader[state.logHeader], bitmap, regionInfo.activeMessage, regionInfo.lastPropStore, regionInfo.childVariable);
			// The caller receives the decode path's own result.
			return result;
		}
	}
}
