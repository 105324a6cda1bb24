/*
 * Decodes rows of bits from a compressed byte range into a ConnectionSite's buffer, using
 * ServerInvoker as a bit reader. ReplaceComponent primes the reader's bit window, and AttachDrive
 * consumes bits and refills it from the bytes. DisposeMethod and ExitAssistant turn leading bits
 * into values through the two short tables. EditSymbol decodes one row: it reads codes, finds
 * positions in the previous row where the bit value changes (ToggleDatabase, EditConfig), and sets
 * bit spans in the output with RemoveProcess. AttachNetwork runs EditSymbol once per row, clearing
 * each row first and using the previous row as reference. All four static tables are filled once
 * by the static constructor, and the decoders read them.
 */
using System;
namespace MivaFen.Inspector
{
	internal class PackageOptions
	{
		/// <summary>
		/// The two short tables are code lookup tables for ExitAssistant; EditSymbol passes one or
		/// the other depending on the colour flag.
		/// </summary>
		internal static short[] lineAvailable;
		internal static short[] managerInitialized;
		/// <summary>
		/// The two byte tables are bit masks that RemoveProcess indexes by the start and end bit
		/// within a byte.
		/// </summary>
		internal static byte[] activeMessage;
		internal static byte[] lastPropStore;
		/// <summary>
		/// The runtime runs this before any static member is used, so the tables exist before any
		/// decoding. Each array is allocated with a SaveLine length and filled by
		/// PaneManagerContextEditor.ToggleDatabase with its own key.
		/// </summary>
		static PackageOptions()
		{
			short[] firstCodes = new short[PaneManagerContextEditor.SaveLine(1864113)];
			PaneManagerContextEditor.ToggleDatabase(firstCodes, 1864117);
			lineAvailable = firstCodes;
			short[] secondCodes = new short[PaneManagerContextEditor.SaveLine(1865335)];
			PaneManagerContextEditor.ToggleDatabase(secondCodes, 1865339);
			managerInitialized = secondCodes;
			byte[] startMasks = new byte[PaneManagerContextEditor.SaveLine(1866621)];
			PaneManagerContextEditor.ToggleDatabase(startMasks, 1866625);
			activeMessage = startMasks;
			byte[] endMasks = new byte[PaneManagerContextEditor.SaveLine(1866634)];
			PaneManagerContextEditor.ToggleDatabase(endMasks, 1866638);
			lastPropStore = endMasks;
		}
		/// <summary>
		/// Sets up a reader over lastPropStore from offset childVariable to messageCollection,
		/// storing the row length and row count alongside. It resets the consumed-bit count and
		/// packs the first bytes into the bit window, each one shifted to a place that depends on
		/// i.
		/// </summary>
		internal static void ReplaceComponent(ServerInvoker lineAvailable, int managerInitialized, int activeMessage, byte[] lastPropStore, int childVariable, int messageCollection)
		{
			uint bits = (uint)PaneManagerContextEditor.SaveLine(1863517);
			lineAvailable.lineAvailable = managerInitialized;
			lineAvailable.managerInitialized = activeMessage;
			lineAvailable.activeMessage = lastPropStore;
			lineAvailable.lastPropStore = messageCollection;
			lineAvailable.childVariable = childVariable;
			lineAvailable.messageCollection = PaneManagerContextEditor.SaveLine(1863521);
			// The loop condition checks the read position against messageCollection before the
			// count limit, so bytes past the data end are not read.
			for (int i = PaneManagerContextEditor.SaveLine(1863525); (byte)(childVariable + i >= messageCollection ? PaneManagerContextEditor.SaveLine(1863549) : i < PaneManagerContextEditor.SaveLine(1863545) ? 1 : 0) != 0; i += PaneManagerContextEditor.SaveLine(1863541))
				bits |= (uint)lastPropStore[childVariable + i] << (PaneManagerContextEditor.SaveLine(1863529) - i << PaneManagerContextEditor.SaveLine(1863533) & PaneManagerContextEditor.SaveLine(1863537));
			lineAvailable.activeManager = bits;
		}

		/// <summary>
		/// Consumes managerInitialized bits by shifting the window left, which fills with zero
		/// bits, and adds them to the consumed count. While the count shows a whole byte used up,
		/// it takes a byte off the count, ORs the next input byte in below the bits still held, and
		/// advances childVariable.
		/// </summary>
		internal static void AttachDrive(ServerInvoker lineAvailable, int managerInitialized)
		{
			lineAvailable.activeManager = lineAvailable.activeManager << (managerInitialized & PaneManagerContextEditor.SaveLine(1863553));
			lineAvailable.messageCollection += managerInitialized;
			while ((lineAvailable.messageCollection < PaneManagerContextEditor.SaveLine(1863577) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1863581))
			{
				lineAvailable.messageCollection -= PaneManagerContextEditor.SaveLine(1863557);
				// Past lastPropStore no byte is ORed in, so the window keeps filling with zeros
				// instead of indexing past the data.
				if (lineAvailable.childVariable + PaneManagerContextEditor.SaveLine(1863561) < lineAvailable.lastPropStore) lineAvailable.activeManager = lineAvailable.activeManager | (uint)lineAvailable.activeMessage[lineAvailable.childVariable + PaneManagerContextEditor.SaveLine(1863565)] << (lineAvailable.messageCollection & PaneManagerContextEditor.SaveLine(1863569));
				lineAvailable.childVariable += PaneManagerContextEditor.SaveLine(1863573);
			}
		}
		/// <summary>
		/// Scans one row for the next change of value, starting at bit position activeMessage
		/// inside lineAvailable from byte offset managerInitialized. With no row (null), it returns
		/// lastPropStore straight away. The result is the position where the scan stopped, or
		/// lastPropStore or more when it runs to the end.
		/// </summary>
		internal static int ToggleDatabase(byte[] lineAvailable, int managerInitialized, int activeMessage, int lastPropStore)
		{
			if (lineAvailable == null) return lastPropStore;
			else
			{
				int color;
				// At the special start position the reference value is a fixed constant rather
				// than read from the row, and scanning resumes from another fixed position.
				if (activeMessage == PaneManagerContextEditor.SaveLine(1863585))
				{
					color = PaneManagerContextEditor.SaveLine(1863589);
					activeMessage = PaneManagerContextEditor.SaveLine(1863593);
				}
				else
				{
					// A bit is read by taking the byte at the position shifted right and shifting
					// that byte by the in-byte offset, then masking. The same expression appears
					// in the loop below and in EditConfig.
					color = lineAvailable[managerInitialized + (activeMessage >> PaneManagerContextEditor.SaveLine(1863597))] >> (PaneManagerContextEditor.SaveLine(1863601) - (activeMessage & PaneManagerContextEditor.SaveLine(1863605)) & PaneManagerContextEditor.SaveLine(1863609)) & PaneManagerContextEditor.SaveLine(1863613);
					activeMessage += PaneManagerContextEditor.SaveLine(1863617);
				}
				while (activeMessage < lastPropStore)
				{
					int current = lineAvailable[managerInitialized + (activeMessage >> PaneManagerContextEditor.SaveLine(1863621))] >> (PaneManagerContextEditor.SaveLine(1863625) - (activeMessage & PaneManagerContextEditor.SaveLine(1863629)) & PaneManagerContextEditor.SaveLine(1863633)) & PaneManagerContextEditor.SaveLine(1863637);
					if ((color == current ? 1 : 0) == PaneManagerContextEditor.SaveLine(1863641))
					{
						break;
					}
					activeMessage += PaneManagerContextEditor.SaveLine(1863645);
				}
				return activeMessage;
			}
		}
		/// <summary>
		/// Finds a change position in the reference row at or after activeMessage. It runs
		/// ToggleDatabase once and a second time when the bit at the found position, compared with
		/// the wanted value childVariable, meets the test. A null row returns lastPropStore, as in
		/// ToggleDatabase.
		/// </summary>
		internal static int EditConfig(byte[] lineAvailable, int managerInitialized, int activeMessage, int lastPropStore, int childVariable)
		{
			if (lineAvailable == null) return lastPropStore;
			else
			{
				activeMessage = ToggleDatabase(lineAvailable, managerInitialized, activeMessage, lastPropStore);
				if ((byte)(activeMessage >= lastPropStore ? PaneManagerContextEditor.SaveLine(1863673) : ((lineAvailable[managerInitialized + (activeMessage >> PaneManagerContextEditor.SaveLine(1863649))] >> (PaneManagerContextEditor.SaveLine(1863653) - (activeMessage & PaneManagerContextEditor.SaveLine(1863657)) & PaneManagerContextEditor.SaveLine(1863661)) & PaneManagerContextEditor.SaveLine(1863665)) == childVariable ? 1 : 0) == PaneManagerContextEditor.SaveLine(1863669) ? 1 : 0) != 0)
				{
					activeMessage = ToggleDatabase(lineAvailable, managerInitialized, activeMessage, lastPropStore);
				}
				return activeMessage;
			}
		}
		/// <summary>
		/// Sets the bits from position activeMessage to lastPropStore in the row at byte offset
		/// managerInitialized. Each position is split into a byte index and a bit within that byte.
		/// Bits are only ORed or overwritten here, so the caller must clear the row first.
		/// </summary>
		internal static void RemoveProcess(byte[] lineAvailable, int managerInitialized, int activeMessage, int lastPropStore)
		{
			int startByte = activeMessage >> PaneManagerContextEditor.SaveLine(1863677);
			int endByte = lastPropStore >> PaneManagerContextEditor.SaveLine(1863681);
			int startBit = activeMessage & PaneManagerContextEditor.SaveLine(1863685);
			int endBit = lastPropStore & PaneManagerContextEditor.SaveLine(1863689);
			// When both ends fall in one byte, ANDing the start and end masks keeps only the bits
			// between them.
			if (startByte == endByte)
			{
				lineAvailable[managerInitialized + startByte] = (byte)(lineAvailable[managerInitialized + startByte] | PackageOptions.activeMessage[startBit] & PackageOptions.lastPropStore[endBit]);
			}
			else
			{
				lineAvailable[managerInitialized + startByte] |= PackageOptions.activeMessage[startBit];
				// Whole bytes strictly between the end bytes are assigned a constant outright
				// instead of ORed with a mask.
				for (int i = startByte + PaneManagerContextEditor.SaveLine(1863693); i < endByte; i += PaneManagerContextEditor.SaveLine(1863701)) lineAvailable[managerInitialized + i] = (byte)PaneManagerContextEditor.SaveLine(1863697);
				lineAvailable[managerInitialized + endByte] |= PackageOptions.lastPropStore[endBit];
			}
		}
		/// <summary>
		/// Looks up one code: the top activeMessage bits of the window index the table, and each
		/// entry takes a stride of shorts, value first and length at the shared offset after it. If
		/// the length exceeds activeMessage, the remaining bits under a mask, added to the first
		/// value, select a second entry, and its length adds to activeMessage. Those bits are then
		/// consumed and the value returned.
		/// </summary>
		internal static int DisposeMethod(ServerInvoker lineAvailable, short[] managerInitialized, int activeMessage)
		{
			uint bits = lineAvailable.activeManager;
			int index = (int)(bits >> (PaneManagerContextEditor.SaveLine(1863705) - activeMessage & PaneManagerContextEditor.SaveLine(1863709)));
			int value = managerInitialized[PaneManagerContextEditor.SaveLine(1863713) * index];
			int length = managerInitialized[PaneManagerContextEditor.SaveLine(1863717) * index + PaneManagerContextEditor.SaveLine(1863721)];
			if (length > activeMessage)
			{
				int mask = (PaneManagerContextEditor.SaveLine(1863725) << (PaneManagerContextEditor.SaveLine(1863729) - activeMessage & PaneManagerContextEditor.SaveLine(1863733))) - PaneManagerContextEditor.SaveLine(1863737);
				index = (int)(value + (((long)bits & mask) >> (PaneManagerContextEditor.SaveLine(1863741) - length & PaneManagerContextEditor.SaveLine(1863745))));
				value = managerInitialized[PaneManagerContextEditor.SaveLine(1863749) * index];
				length = activeMessage + managerInitialized[PaneManagerContextEditor.SaveLine(1863753) * index + PaneManagerContextEditor.SaveLine(1863721)];
			}
			AttachDrive(lineAvailable, length);
			return value;
		}
		/// <summary>
		/// Adds up values from repeated lookups until one falls on the stopping side of a
		/// threshold. For example, lookups giving 10 and then a stopping 4 return 14. The reader
		/// has consumed the bits of every lookup by then.
		/// </summary>
		internal static int ExitAssistant(ServerInvoker lineAvailable, short[] managerInitialized, int activeMessage)
		{
			int total = PaneManagerContextEditor.SaveLine(1863757);
			int run;
			do
			{
				run = DisposeMethod(lineAvailable, managerInitialized, activeMessage);
				total += run;
			} while ((run < PaneManagerContextEditor.SaveLine(1863761) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1863765));
			return total;
		}
		/// <summary>
		/// Decodes one row into lastPropStore at offset childVariable, with managerInitialized at
		/// offset activeMessage as the reference row, and keeps a position and a colour flag. Each
		/// pass matches the top of the bit window against one pattern after another. It consumes
		/// that pattern's bits and moves position, setting output bits only for spans decoded while
		/// isWhite is true. It returns when position reaches the row length, when no pattern
		/// matches, or when a computed position would fall outside the row.
		/// </summary>
		internal static void EditSymbol(ServerInvoker lineAvailable, byte[] managerInitialized, int activeMessage, byte[] lastPropStore, int childVariable)
		{
			bool isWhite = PaneManagerContextEditor.SaveLine(1863769) != 0;
			int position = PaneManagerContextEditor.SaveLine(1863773);
			while (true)
			{
				uint bits = lineAvailable.activeManager;
				if ((position < lineAvailable.lineAvailable ? 1 : 0) == PaneManagerContextEditor.SaveLine(1863777)) return;
				int firstTableRun, secondTableRun, runEnd, pairEnd, changePos, nextChange;
				// This branch reads two run lengths in a row, one per table. It does them in the
				// order given by isWhite so that the span whose bits get set is always the one
				// decoded with the first table. Both ends are capped at the row length so
				// RemoveProcess never writes past it.
				if ((int)(bits >> PaneManagerContextEditor.SaveLine(1863781)) == PaneManagerContextEditor.SaveLine(1863785))
				{
					AttachDrive(lineAvailable, PaneManagerContextEditor.SaveLine(1863789));
					if (position == PaneManagerContextEditor.SaveLine(1863793)) position = PaneManagerContextEditor.SaveLine(1863797);
					if ((isWhite ? 1 : 0) == PaneManagerContextEditor.SaveLine(1863801))
					{
						firstTableRun = ExitAssistant(lineAvailable, PackageOptions.lineAvailable, PaneManagerContextEditor.SaveLine(1863805));
						secondTableRun = ExitAssistant(lineAvailable, PackageOptions.managerInitialized, PaneManagerContextEditor.SaveLine(1863809));
						runEnd = position + firstTableRun;
						pairEnd = runEnd + secondTableRun;
						if (runEnd > lineAvailable.lineAvailable) runEnd = lineAvailable.lineAvailable;
						if (pairEnd > lineAvailable.lineAvailable) pairEnd = lineAvailable.lineAvailable;
						RemoveProcess(lastPropStore, childVariable, runEnd, pairEnd);
						position = pairEnd;
					}
					else
					{
						secondTableRun = ExitAssistant(lineAvailable, PackageOptions.managerInitialized, PaneManagerContextEditor.SaveLine(1863813));
						firstTableRun = ExitAssistant(lineAvailable, PackageOptions.lineAvailable, PaneManagerContextEditor.SaveLine(1863817));
						runEnd = position + secondTableRun;
						pairEnd = runEnd + firstTableRun;
						if (runEnd > lineAvailable.lineAvailable) runEnd = lineAvailable.lineAvailable;
						if (pairEnd > lineAvailable.lineAvailable) pairEnd = lineAvailable.lineAvailable;
						RemoveProcess(lastPropStore, childVariable, position, runEnd);
						position = pairEnd;
					}
				}
				else if ((int)(bits >> PaneManagerContextEditor.SaveLine(1863821)) == PaneManagerContextEditor.SaveLine(1863825))
				{
					AttachDrive(lineAvailable, PaneManagerContextEditor.SaveLine(1863829));
					changePos = EditConfig(managerInitialized, activeMessage, position, lineAvailable.lineAvailable, isWhite ? PaneManagerContextEditor.SaveLine(1863837) : PaneManagerContextEditor.SaveLine(1863833));
					nextChange = ToggleDatabase(managerInitialized, activeMessage, changePos, lineAvailable.lineAvailable);
					if (isWhite) RemoveProcess(lastPropStore, childVariable, position, nextChange);
					position = nextChange;
				}
				else if ((int)(bits >> PaneManagerContextEditor.SaveLine(1863841)) == PaneManagerContextEditor.SaveLine(1863845))
				{
					AttachDrive(lineAvailable, PaneManagerContextEditor.SaveLine(1863849));
					changePos = EditConfig(managerInitialized, activeMessage, position, lineAvailable.lineAvailable, isWhite ? PaneManagerContextEditor.SaveLine(1863857) : PaneManagerContextEditor.SaveLine(1863853));
					if (isWhite) RemoveProcess(lastPropStore, childVariable, position, changePos);
					position = changePos;
					isWhite = (isWhite ? 1 : 0) == PaneManagerContextEditor.SaveLine(1863861);
				}
				else if ((int)(bits >> PaneManagerContextEditor.SaveLine(1863865)) == PaneManagerContextEditor.SaveLine(1863869))
				{
					AttachDrive(lineAvailable, PaneManagerContextEditor.SaveLine(1863873));
					changePos = EditConfig(managerInitialized, activeMessage, position, lineAvailable.lineAvailable, isWhite ? PaneManagerContextEditor.SaveLine(1863881) : PaneManagerContextEditor.SaveLine(1863877));
					// Positions past the row length end the row here instead of being capped.
					if (changePos + PaneManagerContextEditor.SaveLine(1863885) > lineAvailable.lineAvailable) return;
					if (isWhite) RemoveProcess(lastPropStore, childVariable, position, changePos + PaneManagerContextEditor.SaveLine(1863889));
					position = changePos + PaneManagerContextEditor.SaveLine(1863893);
					isWhite = (isWhite ? 1 : 0) == PaneManagerContextEditor.SaveLine(1863897);
				}
				else if ((int)(bits >> PaneManagerContextEditor.SaveLine(1863901)) == PaneManagerContextEditor.SaveLine(1863905))
				{
					AttachDrive(lineAvailable, PaneManagerContextEditor.SaveLine(1863909));
					changePos = EditConfig(managerInitialized, activeMessage, position, lineAvailable.lineAvailable, isWhite ? PaneManagerContextEditor.SaveLine(1863917) : PaneManagerContextEditor.SaveLine(1863913));
					if (changePos + PaneManagerContextEditor.SaveLine(1863921) > lineAvailable.lineAvailable) return;
					if (isWhite) RemoveProcess(lastPropStore, childVariable, position, changePos + PaneManagerContextEditor.SaveLine(1863925));
					position = changePos + PaneManagerContextEditor.SaveLine(1863929);
					isWhite = (isWhite ? 1 : 0) == PaneManagerContextEditor.SaveLine(1863933);
				}
				else if ((int)(bits >> PaneManagerContextEditor.SaveLine(1863937)) == PaneManagerContextEditor.SaveLine(1863941))
				{
					AttachDrive(lineAvailable, PaneManagerContextEditor.SaveLine(1863945));
					changePos = EditConfig(managerInitialized, activeMessage, position, lineAvailable.lineAvailable, isWhite ? PaneManagerContextEditor.SaveLine(1863953) : PaneManagerContextEditor.SaveLine(1863949));
					if (changePos + PaneManagerContextEditor.SaveLine(1863957) > lineAvailable.lineAvailable) return;
					if (isWhite) RemoveProcess(lastPropStore, childVariable, position, changePos + PaneManagerContextEditor.SaveLine(1863961));
					position = changePos + PaneManagerContextEditor.SaveLine(1863965);
					isWhite = (isWhite ? 1 : 0) == PaneManagerContextEditor.SaveLine(1863969);
				}
				else if ((int)(bits >> PaneManagerContextEditor.SaveLine(1863973)) == PaneManagerContextEditor.SaveLine(1863977))
				{
					AttachDrive(lineAvailable, PaneManagerContextEditor.SaveLine(1863981));
					changePos = EditConfig(managerInitialized, activeMessage, position, lineAvailable.lineAvailable, isWhite ? PaneManagerContextEditor.SaveLine(1863989) : PaneManagerContextEditor.SaveLine(1863985));
					// Offsets that subtract are checked against a lower bound, so position can't
					// move before it.
					if (changePos - PaneManagerContextEditor.SaveLine(1863993) < PaneManagerContextEditor.SaveLine(1863997)) return;
					if (isWhite) RemoveProcess(lastPropStore, childVariable, position, changePos - PaneManagerContextEditor.SaveLine(1864001));
					position = changePos - PaneManagerContextEditor.SaveLine(1864005);
					isWhite = (isWhite ? 1 : 0) == PaneManagerContextEditor.SaveLine(1864009);
				}
				else if ((int)(bits >> PaneManagerContextEditor.SaveLine(1864013)) == PaneManagerContextEditor.SaveLine(1864017))
				{
					AttachDrive(lineAvailable, PaneManagerContextEditor.SaveLine(1864021));
					changePos = EditConfig(managerInitialized, activeMessage, position, lineAvailable.lineAvailable, isWhite ? PaneManagerContextEditor.SaveLine(1864029) : PaneManagerContextEditor.SaveLine(1864025));
					if (changePos - PaneManagerContextEditor.SaveLine(1864033) < PaneManagerContextEditor.SaveLine(1864037)) return;
					if (isWhite) RemoveProcess(lastPropStore, childVariable, position, changePos - PaneManagerContextEditor.SaveLine(1864041));
					position = changePos - PaneManagerContextEditor.SaveLine(1864045);
					isWhite = (isWhite ? 1 : 0) == PaneManagerContextEditor.SaveLine(1864049);
				}
				else if ((int)(bits >> PaneManagerContextEditor.SaveLine(1864053)) == PaneManagerContextEditor.SaveLine(1864057))
				{
					AttachDrive(lineAvailable, PaneManagerContextEditor.SaveLine(1864061));
					changePos = EditConfig(managerInitialized, activeMessage, position, lineAvailable.lineAvailable, isWhite ? PaneManagerContextEditor.SaveLine(1864069) : PaneManagerContextEditor.SaveLine(1864065));
					if (changePos - PaneManagerContextEditor.SaveLine(1864073) < PaneManagerContextEditor.SaveLine(1864077)) return;
					if (isWhite) RemoveProcess(lastPropStore, childVariable, position, changePos - PaneManagerContextEditor.SaveLine(1864081));
					position = changePos - PaneManagerContextEditor.SaveLine(1864085);
					isWhite = (isWhite ? 1 : 0) == PaneManagerContextEditor.SaveLine(1864089);
				}
				else return;
			}
		}
		/// <summary>
		/// Decodes every row of the ConnectionSite activeManager from lastPropStore, reading from
		/// childVariable to messageCollection. Its activeMessage is the row length and its
		/// lastPropStore the output buffer. The reader is primed once, so rows are decoded from one
		/// continuous bit stream.
		/// </summary>
		internal static int AttachNetwork(DiskOptions lineAvailable, SelectionService managerInitialized, DatabaseLoader activeMessage, byte[] lastPropStore, int childVariable, int messageCollection, ConnectionSite activeManager)
		{
			ServerInvoker reader = new ServerInvoker();
			int lineSize = activeManager.activeMessage;
			byte[] output = activeManager.lastPropStore;
			int offset = PaneManagerContextEditor.SaveLine(1864097);
			byte[] referenceLine = null;
			// The first row has no reference (null), so the change scans return the row end. For
			// example, with lineSize 16, referenceOffset goes from -16 to 0 after the first row
			// while offset advances by 16. The reference therefore lags the output by exactly one
			// row.
			int referenceOffset = -lineSize;
			ReplaceComponent(reader, activeManager.lineAvailable, activeManager.managerInitialized, lastPropStore, childVariable, messageCollection);
			for (int row = PaneManagerContextEditor.SaveLine(1864101); row < activeManager.managerInitialized; row += PaneManagerContextEditor.SaveLine(1864105))
			{
				// Each row is cleared before decoding because EditSymbol only sets bits and never
				// clears them.
				System.Array.Clear(output, offset, lineSize);
				EditSymbol(reader, referenceLine, referenceOffset, output, offset);
				referenceLine = output;
				referenceOffset += lineSize;
				offset += lineSize;
			}
			return PaneManagerContextEditor.SaveLine(1864109);
		}
	}
}
