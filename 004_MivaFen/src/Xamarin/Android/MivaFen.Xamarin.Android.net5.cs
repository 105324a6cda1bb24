/*
 * Decodes CCITT fax-compressed strips into packed 1-bit rows and walks a TIFF directory chain.
 * NodeEditor.ToggleTreeNode steps through rows and reloads state at each strip. SelectQueue sends
 * each row to a one-dimensional, Group 3 or Group 4 decoder. These decoders pull codes from one
 * shared bit accumulator (previousMessage holding nodeCache bits) and record alternating run
 * lengths in syncObjectAvailable, which SplitComponent then paints into row bytes.
 * ControlDictionary checks the header, follows the directory offsets, builds one DiskLoader per
 * directory, and then runs its post passes over all directories in a fixed order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Core;
using MivaFen.Imaging.Tiff;

namespace MivaFen.Xamarin.Android {
	internal partial class NodeEditor {

		/// <summary>
		/// Table of (state, length, value) triples read through ContextSite.ViewConnection with a
		/// 7-bit peek; its states drive the mode switch in ExitPlugin.
		/// </summary>
		private static readonly int[] pathHandle;
		/// <summary>
		/// Triple table indexed by a 12-bit peek, used for runs of the first (white) colour.
		/// </summary>
		private static readonly int[] uriCount;
		/// <summary>
		/// Triple table indexed by a 13-bit peek, used for runs of the second (black) colour.
		/// </summary>
		private static readonly int[] nextReason;
		/// <summary>
		/// Masks indexed by run length, used when a run fits inside one byte; SplitComponent shifts
		/// them right by the bit offset.
		/// </summary>
		private static readonly byte[] rootKeywords;
		/// <summary>
		/// Every input byte passes through lastOutput or reasonSet before it enters the
		/// accumulator; DisableSelection picks lastOutput only when colorSet is 1.
		/// </summary>
		private static readonly byte[] lastOutput;
		private static readonly byte[] reasonSet;

		/// <summary>
		/// Rows are grouped currentMessage to a strip, so with 16 rows per strip rows 0-15 use
		/// strip 0 and row 16 uses strip 1. A currentMessage of 0 keeps every row in strip 0. Each
		/// row is generatorCount bytes, and one buffer is reused for all rows.
		/// </summary>
		internal PdfBlockStream ToggleTreeNode ()
		{
			PdfBlockStream output = new PdfBlockStream ();
			byte[] row = new byte [generatorCount];
			int currentStrip = -1;
			for (int rowIndex = 0; rowIndex < managerLength; rowIndex++) {
				int strip = currentMessage != 0 ? rowIndex / currentMessage : 0;
				// On entering a strip, resets the input cursor, reallocates the run array and
				// resets the decoder, so no bit or reference-row state carries across strips.
				if (strip != currentStrip) {
					containerDisposed = caption [strip];
					uriToken = 0;
					parentOptions = containerDisposed.Length;
					NavigateCommand ();
					DisableSelection (0);
					currentStrip = strip;
				}
				SelectQueue (row, 0, generatorCount, 0);
				output.Write (row, 0, generatorCount);
			}
			return output;
		}

		internal bool TestView ()
		{
			return NavigateCommand ();
		}

		/// <summary>
		/// Clears the accumulator, the EOL flag (logMap) and the row counter (rootName); reserved
		/// is ignored. When a reference half exists, it is seeded with one full-width run followed
		/// by a zero run, so the first 2D row is coded against a line of the first colour only.
		/// </summary>
		internal bool DisableSelection (short reserved)
		{
			nodeCache = 0;
			previousMessage = 0;
			logMap = 0;
			if (colorSet != 1) {
				keywords = reasonSet;
			} else {
				keywords = lastOutput;
			}
			if (uriPosition >= 0) {
				syncObjectAvailable [uriPosition] = currentWindow;
				syncObjectAvailable [uriPosition + 1] = 0;
			}
			rootName = 0;
			return true;
		}

		/// <summary>
		/// The decoders loop and subtract generatorCount per row, so a count covering several rows
		/// decodes several rows. An unrecognised compression returns false without touching the
		/// buffer. Setting idCollection for CCITT1D makes SaveGroup drop leftover bits after each
		/// row.
		/// </summary>
		internal bool SelectQueue (byte[] buffer, int offset, int count, short reserved)
		{
			switch (previousSession) {
			case TiffCompression.CCITT1D:
				idCollection = true;
				return SaveGroup (buffer, offset, count);
			case TiffCompression.Group3Fax:
				return EditView (buffer, offset, count);
			case TiffCompression.Group4Fax:
				return ReplaceCondition (buffer, offset, count);
			default:
				return false;
			}
		}

		internal bool AllocateVector (byte[] buffer, int offset, int count, short reserved)
		{
			return SelectQueue (buffer, offset, count, reserved);
		}

		internal bool CloneView (byte[] buffer, int offset, int count, short reserved)
		{
			return SelectQueue (buffer, offset, count, reserved);
		}

		/// <summary>
		/// Moves the reference position forward by pairs of reference runs until it passes
		/// logLength or reaches the width. Stepping in pairs keeps the colour of the reference
		/// change the same as the current colour. Nothing moves while wrapper equals
		/// queryAvailable, because no run of the row has been recorded yet.
		/// </summary>
		private void RegisterFunction (ref int position)
		{
			if (wrapper != queryAvailable) {
				while (position <= logLength && position < currentWindow) {
					position = position + (syncObjectAvailable [messageList] + syncObjectAvailable [messageList + 1]);
					messageList += 2;
				}
			}
		}

		private static void DeleteSelection (ref int first, ref int second)
		{
			int temp = first;
			first = second;
			second = temp;
		}

		/// <summary>
		/// Used by SplitComponent to reach an index that is a multiple of 4 before a bulk fill.
		/// </summary>
		private static bool JoinAssembly (int value)
		{
			return value % 4 == 0;
		}

		private static bool QuoteOutline (int value)
		{
			return value % 2 == 0;
		}

		/// <summary>
		/// Writes count copies of value back to front and advances position by count. A count of
		/// zero, a negative count or a count above 7 writes nothing; SplitComponent only passes
		/// remainders below 8.
		/// </summary>
		private static void QuoteTextFile (int count, byte[] buffer, ref int position, byte value)
		{
			if (count <= 7) {
				if (count > 0) {
					for (int i = count; i > 0; i--) {
						buffer [position + i - 1] = value;
					}
					position = position + count;
				}
			}
		}

		/// <summary>
		/// Runs from start to end alternate: the first of each pair clears bits and the second sets
		/// them, with pixels stored most significant bit first. An odd number of runs gets a zero
		/// run appended at runs[end], so the array must have room one slot past end.
		/// </summary>
		private static void SplitComponent (byte[] buffer, int offset, int[] runs, int start, int end, int width)
		{
			if ((end - start & 1) != 0) {
				runs [end] = 0;
				end++;
			}
			int position = 0;
			for (; start < end; start += 2) {
				int run = runs [start];
				// The unsigned compare also catches negative runs. Every run is clamped to the
				// width that remains, e.g. width 100, position 95, run 10 becomes 5.
				if ((uint)(position + run) > (uint)width || (uint)run > (uint)width) {
					runs [start] = width - position;
					run = runs [start];
				}
				if (run != 0) {
					int index = offset + (position >> 3);
					int bit = position & 7;
					// Example: position 5 and run 10 give bit 5. (byte)(255 << 3) keeps the top
					// five bits and clears the last three. That leaves a run of 7 and a byteCount
					// of 0, so 255 >> 7 clears the top seven bits of the next byte, 3 + 7 = 10 in
					// all.
					if (run > 8 - bit) {
						if (bit != 0) {
							buffer [index] &= (byte)(255 << 8 - bit);
							index++;
							run -= 8 - bit;
						}
						int byteCount = run >> 3;
						if (byteCount != 0) {
							// Only for eight or more whole bytes: bytes are filled one by one up
							// to an index that is a multiple of 4, then a multiple of four bytes,
							// leaving fewer than four. Shorter counts (at most 7) go straight to
							// QuoteTextFile.
							if (byteCount / 4 > 1) {
								for (; byteCount != 0 && !JoinAssembly (index); index++, byteCount--) {
									buffer [index] = 0;
								}
								int bulk = byteCount - byteCount % 4;
								byteCount -= bulk;
								for (int stop = bulk + index; index < stop; index++) {
									buffer [index] = 0;
								}
							}
							QuoteTextFile (byteCount, buffer, ref index, 0);
							run &= 7;
						}
						if (run != 0) {
							buffer [index] &= (byte)(255 >> run);
						}
					} else {
						// The run ends inside the current byte, so a single mask from rootKeywords
						// covers it.
						buffer [index] &= (byte)~(rootKeywords [run] >> bit);
					}
					position += runs [start];
				}
				run = runs [start + 1];
				if ((uint)(position + run) > (uint)width || (uint)run > (uint)width) {
					runs [start + 1] = width - position;
					run = runs [start + 1];
				}
				if (run != 0) {
					int index = offset + (position >> 3);
					int bit = position & 7;
					if (run > 8 - bit) {
						if (bit != 0) {
							buffer [index] |= (byte)(255 >> bit);
							index++;
							run -= 8 - bit;
						}
						int byteCount = run >> 3;
						if (byteCount != 0) {
							if (byteCount / 4 > 1) {
								while (byteCount != 0 && !JoinAssembly (index)) {
									buffer [index] = 255;
									index++;
									byteCount--;
								}
								int bulk = byteCount - byteCount % 4;
								byteCount -= bulk;
								for (int stop = bulk + index; index < stop; index++) {
									buffer [index] = 255;
								}
							}
							QuoteTextFile (byteCount, buffer, ref index, 255);
							run &= 7;
						}
						if (run != 0) {
							// 65280 >> run, cut to a byte, sets the top run bits; a run of 3 gives
							// 0xE0.
							buffer [index] |= (byte)(65280 >> run);
						}
					} else {
						buffer [index] |= (byte)(rootKeywords [run] >> bit);
					}
					position += runs [start + 1];
				}
			}
		}

		/// <summary>
		/// True once every byte of the current strip (containerDisposed) has been loaded into the
		/// accumulator.
		/// </summary>
		private bool ProcessForm ()
		{
			return uriToken >= parentOptions;
		}

		/// <summary>
		/// Peeks the lowest bits of the accumulator without consuming them.
		/// </summary>
		private int ConnectDomain (int bits)
		{
			return previousMessage & (1 << bits) - 1;
		}

		private void ExitProcess (int bits)
		{
			nodeCache -= bits;
			previousMessage >>= bits;
		}

		/// <summary>
		/// Adds at most one byte, mapped through keywords and placed above the bits already held,
		/// which is enough for peeks of up to 8 bits. When the strip is exhausted but bits remain,
		/// nodeCache is raised to bits so zeros fill the peek. It returns false only when no bits
		/// are left.
		/// </summary>
		private bool PrintServer (int bits)
		{
			if (nodeCache < bits) {
				if (ProcessForm ()) {
					if (nodeCache == 0) {
						return false;
					}
					nodeCache = bits;
				} else {
					previousMessage |= keywords [containerDisposed [uriToken]] << nodeCache;
					uriToken++;
					nodeCache += 8;
				}
			}
			return true;
		}

		/// <summary>
		/// Same as PrintServer but adds up to two bytes, enough for the 11- to 13-bit peeks.
		/// </summary>
		private bool ProcessAssistant (int bits)
		{
			if (nodeCache < bits) {
				if (ProcessForm ()) {
					if (nodeCache == 0) {
						return false;
					}
					nodeCache = bits;
				} else {
					previousMessage |= keywords [containerDisposed [uriToken]] << nodeCache;
					uriToken++;
					nodeCache += 8;
					if (nodeCache < bits) {
						if (ProcessForm ()) {
							nodeCache = bits;
						} else {
							previousMessage |= keywords [containerDisposed [uriToken]] << nodeCache;
							uriToken++;
							nodeCache += 8;
						}
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Peeks 7 bits for a mode code but consumes only code.Length bits, so look-ahead bits not
		/// used by the code stay in the accumulator.
		/// </summary>
		private bool DeployConnection (out NodeEditor.ContextSite code, int bits)
		{
			if (!PrintServer (bits)) {
				code = default (NodeEditor.ContextSite);
				return false;
			}
			code = NodeEditor.ContextSite.ViewConnection (pathHandle, ConnectDomain (bits));
			ExitProcess (code.Length);
			return true;
		}

		/// <summary>
		/// Peeks 12 bits for white codes or 13 bits for black codes, chosen by black, and consumes
		/// code.Length bits.
		/// </summary>
		private bool UnregisterDatabase (out NodeEditor.ContextSite code, int bits, bool black)
		{
			if (!ProcessAssistant (bits)) {
				code = default (NodeEditor.ContextSite);
				return false;
			}
			if (black) {
				code = NodeEditor.ContextSite.ViewConnection (nextReason, ConnectDomain (bits));
			} else {
				code = NodeEditor.ContextSite.ViewConnection (uriCount, ConnectDomain (bits));
			}
			ExitProcess (code.Length);
			return true;
		}

		/// <summary>
		/// Syncs to an EOL. Unless a decoder already consumed one (logMap 1), it drops single bits
		/// until 11 zero bits are in front. It then drops whole zero bytes and zero bits, up to and
		/// including the first 1 bit. Returns false if the input runs out.
		/// </summary>
		private bool SearchOptions ()
		{
			if (logMap == 0) {
				while (true) {
					if (!ProcessAssistant (11)) {
						return false;
					}
					if (ConnectDomain (11) == 0) {
						break;
					}
					ExitProcess (1);
				}
			}
			while (true) {
				if (!PrintServer (8)) {
					return false;
				}
				if (ConnectDomain (8) != 0) {
					break;
				}
				ExitProcess (8);
			}
			while (ConnectDomain (1) == 0) {
				ExitProcess (1);
			}
			ExitProcess (1);
			logMap = 0;
			return true;
		}

		/// <summary>
		/// Allocates the run array for the strip. For a width of 1728, (1728 + 31) / 32 * 32 =
		/// 1728, doubled to 3456 in 2D modes. That gives an array of 6912 ints, with the current
		/// half at 0 and the reference half at 3456. A zero width or an overflow returns false and
		/// leaves the array null.
		/// </summary>
		private bool NavigateCommand ()
		{
			bool twoDimensional = previousSession == TiffCompression.Group3Fax || previousSession == TiffCompression.Group4Fax;
			syncObjectAvailable = null;
			int runCount = (currentWindow + 31) / 32 * 32;
			if (twoDimensional) {
				long doubled = runCount * 2L;
				if (doubled > int.MaxValue) {
					return false;
				}
				runCount = (int)doubled;
			}
			if (runCount == 0 || runCount * 2L > int.MaxValue) {
				return false;
			}
			syncObjectAvailable = new int [2 * runCount];
			previousFont = 0;
			if (twoDimensional) {
				uriPosition = runCount;
			} else {
				uriPosition = -1;
			}
			if (twoDimensional) {
				firstGenerator = new byte [generatorCount + 1];
			} else {
				firstGenerator = null;
			}
			return true;
		}

		/// <summary>
		/// One-dimensional rows: each row restarts its run list at previousFont.
		/// </summary>
		private bool SaveGroup (byte[] buffer, int offset, int count)
		{
			int start = previousFont;
			while (count > 0) {
				logLength = 0;
				lockCollection = 0;
				wrapper = start;
				bool decoded = ClearProject (ReferenceFactory.SelectSymbol (27290));
				if (decoded) {
					SplitComponent (buffer, offset, syncObjectAvailable, start, wrapper, currentWindow);
					if (idCollection) {
						// Drops the unread part of the current byte; nodeCache 13 gives padding 5,
						// leaving 8 bits, one whole unread byte.
						int padding = nodeCache - (nodeCache & -8);
						ExitProcess (padding);
					}
					offset += generatorCount;
					count -= generatorCount;
					rootName++;
				} else {
					SplitComponent (buffer, offset, syncObjectAvailable, start, wrapper, currentWindow);
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Rows that each start with an EOL and are always decoded one-dimensionally; when the sync
		/// fails, FormatOptions pads the row to full width before it is written.
		/// </summary>
		private bool ConnectLine (byte[] buffer, int offset, int count)
		{
			queryAvailable = previousFont;
			while (count > 0) {
				logLength = 0;
				lockCollection = 0;
				wrapper = queryAvailable;
				if (!SearchOptions ()) {
					FormatOptions (ReferenceFactory.SelectSymbol (27317));
					SplitComponent (buffer, offset, syncObjectAvailable, queryAvailable, wrapper, currentWindow);
					return false;
				}
				bool decoded = ClearProject (ReferenceFactory.SelectSymbol (27317));
				if (!decoded) {
					SplitComponent (buffer, offset, syncObjectAvailable, queryAvailable, wrapper, currentWindow);
					return false;
				}
				SplitComponent (buffer, offset, syncObjectAvailable, queryAvailable, wrapper, currentWindow);
				offset += generatorCount;
				count -= generatorCount;
				rootName++;
			}
			return true;
		}

		/// <summary>
		/// After the EOL, a tag bit of 1 means the row is decoded by ClearProject, and 0 means
		/// ExitPlugin decodes it against the reference row, starting from its first change. On
		/// success a closing zero run is stored and the halves are swapped, so this row becomes the
		/// next reference.
		/// </summary>
		private bool EditView (byte[] buffer, int offset, int count)
		{
			while (count > 0) {
				logLength = 0;
				lockCollection = 0;
				wrapper = previousFont;
				queryAvailable = previousFont;
				bool failed = false;
				if (!SearchOptions ()) {
					failed = true;
				}
				if (!failed && !PrintServer (1)) {
					failed = true;
				}
				if (!failed) {
					int oneDimensional = ConnectDomain (1);
					ExitProcess (1);
					messageList = uriPosition;
					int reference = syncObjectAvailable [messageList];
					messageList++;
					bool decoded = false;
					if (oneDimensional != 0) {
						decoded = ClearProject (ReferenceFactory.SelectSymbol (27342));
					} else {
						decoded = ExitPlugin (ReferenceFactory.SelectSymbol (27342), reference);
					}
					if (decoded) {
						SplitComponent (buffer, offset, syncObjectAvailable, queryAvailable, wrapper, currentWindow);
						EditDomain (0);
						DeleteSelection (ref previousFont, ref uriPosition);
						offset += generatorCount;
						count -= generatorCount;
						rootName++;
						continue;
					}
				} else {
					FormatOptions (ReferenceFactory.SelectSymbol (27342));
				}
				SplitComponent (buffer, offset, syncObjectAvailable, queryAvailable, wrapper, currentWindow);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Stores pending make-up length plus run. Make-up lengths are added to logLength when
		/// read, but they are only stored here together with the next run.
		/// </summary>
		private void EditDomain (int run)
		{
			syncObjectAvailable [wrapper] = lockCollection + run;
			wrapper++;
			logLength += run;
			lockCollection = 0;
		}

		/// <summary>
		/// Makes the row's runs sum to exactly currentWindow. It flushes any pending length, drops
		/// trailing runs while the sum is over, and pads a short row with a first-colour run,
		/// inserting a zero run first if the parity is wrong. Example: width 100 with runs 30 and
		/// 20 appends 50. If the sum is still over, it writes width and then 0.
		/// </summary>
		private void FormatOptions (string label)
		{
			if (lockCollection != 0) {
				EditDomain (0);
			}
			if (logLength != currentWindow) {
				while (logLength > currentWindow && wrapper > queryAvailable) {
					wrapper--;
					logLength -= syncObjectAvailable [wrapper];
				}
				if (logLength < currentWindow) {
					if (logLength < 0) {
						logLength = 0;
					}
					if ((wrapper - queryAvailable & 1) != 0) {
						EditDomain (0);
					}
					EditDomain (currentWindow - logLength);
					return;
				}
				if (logLength > currentWindow) {
					EditDomain (currentWindow);
					EditDomain (0);
				}
			}
		}

		private void CleanAssembly (string label)
		{
			FormatOptions (label);
		}

		/// <summary>
		/// Alternates white and black runs until the width is reached: make-up states add to
		/// logLength and lockCollection, and terminating states (7 white, 8 black) record a run.
		/// State 12 sets logMap so the next SearchOptions skips its zero scan. Unknown states end
		/// the row and return true; running out of input returns false.
		/// </summary>
		private bool ClearProject (string label)
		{
			while (true) {
				NodeEditor.ContextSite code;
				if (!UnregisterDatabase (out code, 12, false)) {
					FormatOptions (label);
					return false;
				}
				bool whiteDone = false;
				switch (code.State) {
				case 12:
					logMap = 1;
					FormatOptions (label);
					return true;
				case 7:
					EditDomain (code.Value);
					whiteDone = true;
					break;
				case 9:
				case 11:
					logLength += code.Value;
					lockCollection += code.Value;
					break;
				default:
					FormatOptions (label);
					return true;
				}
				if (whiteDone) {
					if (logLength >= currentWindow) {
						FormatOptions (label);
						return true;
					}
					bool blackDone;
					do {
						if (!UnregisterDatabase (out code, 13, true)) {
							FormatOptions (label);
							return false;
						}
						blackDone = false;
						switch (code.State) {
						case 12:
							logMap = 1;
							FormatOptions (label);
							return true;
						case 8:
							EditDomain (code.Value);
							blackDone = true;
							break;
						case 10:
						case 11:
							logLength += code.Value;
							lockCollection += code.Value;
							break;
						default:
							FormatOptions (label);
							return true;
						}
					} while (!blackDone);
					if (logLength >= currentWindow) {
						FormatOptions (label);
						return true;
					}
					// When the last two recorded runs are both zero, both are removed, since they
					// add no pixels.
					if (syncObjectAvailable [wrapper - 1] == 0) {
						if (syncObjectAvailable [wrapper - 2] == 0) {
							wrapper -= 2;
						}
					}
				}
			}
		}

		/// <summary>
		/// Reads one run of the given colour, adding make-up codes until a terminating code. Any
		/// other state sets stop and records nothing.
		/// </summary>
		private bool ReadModeRun (bool black, ref bool stop)
		{
			bool done;
			do {
				NodeEditor.ContextSite code;
				if (!UnregisterDatabase (out code, black ? 13 : 12, black)) {
					return false;
				}
				done = false;
				byte state = code.State;
				if (state == (black ? 8 : 7)) {
					EditDomain (code.Value);
					done = true;
				} else if (state == (black ? 10 : 9) || state == 11) {
					logLength += code.Value;
					lockCollection += code.Value;
				} else {
					stop = true;
				}
			} while (!(done | stop));
			return true;
		}

		/// <summary>
		/// reference holds the current reference change position, and messageList indexes the next
		/// reference run, which is added to move to the following change.
		/// </summary>
		private bool ExitPlugin (string label, int reference)
		{
			NodeEditor.ContextSite code;
			bool stop = false;
			while (logLength < currentWindow && !stop) {
				if (!DeployConnection (out code, 7)) {
					CleanAssembly (label);
					return false;
				}
				switch (code.State) {
				// Moves the position to the second reference change without ending the current
				// run; the skipped length goes into lockCollection and is stored with the next
				// run.
				case 1:
					RegisterFunction (ref reference);
					reference += syncObjectAvailable [messageList];
					messageList++;
					lockCollection += reference - logLength;
					logLength = reference;
					reference += syncObjectAvailable [messageList];
					messageList++;
					break;
				case 2:
					// Reads two explicit runs; an odd number of recorded runs means the current
					// colour is the second one, so that colour is read first.
					bool blackFirst = (wrapper - queryAvailable & 1) != 0;
					if (!ReadModeRun (blackFirst, ref stop)) {
						CleanAssembly (label);
						return false;
					}
					if (stop) {
						break;
					}
					if (!ReadModeRun (!blackFirst, ref stop)) {
						CleanAssembly (label);
						return false;
					}
					if (!stop) {
						RegisterFunction (ref reference);
					}
					break;
				// Cases 3 to 5 end the run at the reference change, code.Value after it, or
				// code.Value before it. Case 5 steps the reference back by one run instead of
				// forward.
				case 3:
					RegisterFunction (ref reference);
					EditDomain (reference - logLength);
					reference += syncObjectAvailable [messageList];
					messageList++;
					break;
				case 4:
					RegisterFunction (ref reference);
					EditDomain (reference - logLength + code.Value);
					reference += syncObjectAvailable [messageList];
					messageList++;
					break;
				case 5:
					RegisterFunction (ref reference);
					EditDomain (reference - logLength - code.Value);
					messageList--;
					reference -= syncObjectAvailable [messageList];
					break;
				case 6:
					syncObjectAvailable [wrapper] = currentWindow - logLength;
					wrapper++;
					stop = true;
					break;
				case 12:
					// Fills the rest of the row as one run, consumes 4 more bits and marks the EOL
					// as seen.
					syncObjectAvailable [wrapper] = currentWindow - logLength;
					wrapper++;
					if (!PrintServer (4)) {
						CleanAssembly (label);
						return false;
					}
					ExitProcess (4);
					logMap = 1;
					stop = true;
					break;
				default:
					stop = true;
					break;
				}
			}
			// Pending pass length left at the end: if the row is not yet full, a following 0 bit
			// makes it stop without storing anything. Otherwise the 1 bit is consumed and the
			// pending length is stored as a run.
			if (!stop && lockCollection != 0) {
				if (lockCollection + logLength < currentWindow) {
					if (!PrintServer (1)) {
						CleanAssembly (label);
						return false;
					}
					if (ConnectDomain (1) == 0) {
						stop = true;
					}
					if (!stop) {
						ExitProcess (1);
					}
				}
				if (!stop) {
					EditDomain (0);
				}
			}
			FormatOptions (label);
			return true;
		}

		/// <summary>
		/// Every row is 2D against the previous one, and an EOL counts as failure. On failure, 13
		/// bits are skipped and the partial row is still painted before returning false.
		/// </summary>
		private bool ReplaceCondition (byte[] buffer, int offset, int count)
		{
			while (count > 0) {
				logLength = 0;
				lockCollection = 0;
				queryAvailable = previousFont;
				wrapper = previousFont;
				messageList = uriPosition;
				int reference = syncObjectAvailable [messageList];
				messageList++;
				bool decoded = ExitPlugin (ReferenceFactory.SelectSymbol (27367), reference);
				if (decoded && logMap != 0) {
					decoded = false;
				}
				if (decoded) {
					SplitComponent (buffer, offset, syncObjectAvailable, queryAvailable, wrapper, currentWindow);
					EditDomain (0);
					DeleteSelection (ref previousFont, ref uriPosition);
					offset += generatorCount;
					count -= generatorCount;
					rootName++;
				} else {
					ProcessAssistant (13);
					ExitProcess (13);
					SplitComponent (buffer, offset, syncObjectAvailable, queryAvailable, wrapper, currentWindow);
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// One table entry: State chooses the action, Length is the number of bits to consume, and
		/// Value is a run length or an offset.
		/// </summary>
		private struct ContextSite {
			internal byte State;
			internal byte Length;
			internal int Value;

			internal ContextSite (byte state, byte length, int value)
			{
				State = state;
				Length = length;
				Value = value;
			}

			/// <summary>
			/// Entries are three ints wide, so index 5 reads table[15] to table[17]; State and
			/// Length are cut to bytes.
			/// </summary>
			internal static NodeEditor.ContextSite ViewConnection (int[] table, int index)
			{
				int position = index * 3;
				return new NodeEditor.ContextSite ((byte)table [position], (byte)table [position + 1], table [position + 2]);
			}
		}

		private enum PageSite : int {
			currentWindow = 0,
			managerLength = 1,
			currentMessage = 2,
			caption = 3,
		}
	}
}
namespace MivaFen.Xamarin.Android {
	/// <summary>
	/// Holds the directories parsed from one TIFF stream, in file order.
	/// </summary>
	internal class ControlDictionary {

		private List<DiskLoader> directories;

		internal ControlDictionary ()
		{
			directories = new List<DiskLoader> ();
		}

		/// <summary>
		/// Returns the live list itself, so changes made by callers show up here.
		/// </summary>
		internal List<DiskLoader> SelectSymbol {
			get {
				return directories;
			}
		}

		internal void ResolvePage (Stream stream)
		{
			ResolvePage (stream, 0L, true, true);
		}

		/// <summary>
		/// The TIFF byte-order marks II and MM choose the reader, and 42 must follow. Each
		/// directory offset is added to baseOffset before seeking.
		/// </summary>
		internal void ResolvePage (Stream stream, long baseOffset, bool orderEntries, bool loadPackages)
		{
			PathSet reader = null;
			int firstByte = stream.ReadByte ();
			int secondByte = stream.ReadByte ();
			if (firstByte == 73 && secondByte == 73) {
				reader = new OutlineOptions (stream);
			} else if (firstByte == 77 && secondByte == 77) {
				reader = new StoreSettings (stream);
			} else {
				throw new TiffDecodeException (ReferenceFactory.SelectSymbol (27388));
			}
			int version = reader.ResolvePage ();
			if (version != 42) {
				throw new TiffDecodeException (string.Format (ReferenceFactory.SelectSymbol (27467), version));
			}
			// Stops the walk on an offset of zero, on an offset past the end, on an offset already
			// seen (so a looping chain ends) or on a negative entry count.
			HashSet<long> visitedOffsets = new HashSet<long> ();
			while (true) {
				uint directoryOffset = reader.ViewQueue ();
				if (directoryOffset <= 0u) {
					break;
				}
				if (baseOffset + directoryOffset >= stream.Length) {
					break;
				}
				if (!visitedOffsets.Add (baseOffset + directoryOffset)) {
					break;
				}
				stream.Seek (baseOffset + directoryOffset, SeekOrigin.Begin);
				short entryCount = reader.ResolvePage ();
				if (entryCount < 0) {
					break;
				}
				DiskLoader directory = new DiskLoader (reader, !orderEntries);
				directories.Add (directory);
				for (; entryCount > 0; entryCount--) {
					Memory entry = ViewConnection (reader);
					if (entry == null) {
						break;
					}
					// Entries are keyed by tag, so a repeated tag replaces the earlier entry.
					directory.ToggleStore [entry.ViewQueue] = entry;
				}
			}
			// Each pass finishes over all directories before the next pass begins.
			for (int i = 0; i < directories.Count; i++) {
				directories [i].CleanPage ();
			}
			for (int i = 0; i < directories.Count; i++) {
				directories [i].BatchBuildDockingPane ();
			}
			if (orderEntries) {
				for (int i = 0; i < directories.Count; i++) {
					directories [i].OrderQueue ();
				}
			}
			if (loadPackages) {
				for (int i = 0; i < directories.Count; i++) {
					directories [i].LoadPackage ();
				}
			}
		}

		/// <summary>
		/// A tag of 0 returns null, which ends that directory's entry loop early.
		/// </summary>
		private Memory ViewConnection (PathSet reader)
		{
			ushort tag = reader.ViewConnection ();
			if (tag <= 0) {
				return null;
			}
			DiskInvoker type = (DiskInvoker)reader.ResolvePage ();
			int count = reader.IncreaseControl ();
			uint value = 0u;
			// A single 16-bit value is read, then the other two bytes of the 4-byte field are
			// skipped, so the next entry starts at the right place.
			if (type == DiskInvoker.managerLength && count == 1) {
				value = reader.ViewConnection ();
				reader.ResolvePage ();
			} else {
				value = reader.ViewQueue ();
			}
			Memory entry = new Memory ();
			entry.ViewQueue = (PageInvoker)tag;
			entry.ConnectStub = type;
			entry.ToggleView = value;
			entry.ReduceSymbol = count;
			// value is the offset of two uints, e.g. 300 and 1 give 300.0. A zero denominator
			// leaves CloneLine unset. The position is restored so reading continues with the next
			// entry.
			if (type == DiskInvoker.caption) {
				long position = reader.ToggleView.Position;
				reader.ToggleView.Seek ((long)value, SeekOrigin.Begin);
				uint numerator = reader.ViewQueue ();
				uint denominator = reader.ViewQueue ();
				reader.ToggleView.Position = position;
				if (denominator != 0u) {
					entry.CloneLine = (double)numerator / (double)denominator;
				}
			}
			return entry;
		}
	}
}
