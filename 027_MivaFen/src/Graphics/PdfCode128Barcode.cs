/*
 * Builds the key sequence and check value for a Code 128 barcode, choosing among three helper
 * barcodes' tables as it walks the input. GetDataToEncode clears currentOptions and refills it
 * with start, stop, data, table-switch and check entries, and returns a string whose characters
 * are keys into that dictionary. GeneratePartition moves any key that is already taken up by 256,
 * so each occurrence keeps its own entry. The weighted sum built along the way also sets
 * managerHandle, which GetCheckSumSymbols adds to its own recomputed sum to find the check entry's
 * key. GetCheckSumSymbols calls GetDataToEncode first, so the dictionary and handles are rebuilt
 * before it reads them.
 */
using System;
using System.Text;
using MivaFen.Mono;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents Code 128 barcode.
	/// </summary>
	public class PdfCode128Barcode : Pdf1DBarcode
	{
		/// <summary>
		/// Protected field.
		/// </summary>
		protected bool isMixedBarcode;

		/// <summary>
		/// Offset from a check value to the key GetDataToEncode stored the check entry under. For
		/// example, a sum of 5 whose key had to move to 261 gives 256. It is left unchanged when
		/// the data is empty.
		/// </summary>
		private int managerHandle;

		/// <summary>
		/// Creates new instance of PdfCode128Barcode class.
		/// </summary>
		public PdfCode128Barcode()
		{
			// Ten units of quiet zone on each side. Mixed mode makes GetCheckSumSymbols use
			// managerHandle rather than GetSymbolByValue.
			QuietZones.Left = QuietZones.Right = 10;
			isMixedBarcode = true;
		}
		/// <summary>
        /// Creates new instance of PdfCode128Barcode class with a default barcode content.
		/// </summary>
		/// <param name="data">A string to encode in barcode.</param>
		public PdfCode128Barcode(string data) : this()
		{
			// Chained to the parameterless constructor, so the quiet zones and mixed mode are set
			// before Data is assigned.
			Data = data;
		}
		/// <summary>
		/// Initializes barcode options.
		/// </summary>
		protected override void Initialize()
		{
			// Each run of GetDataToEncode replaces this stop symbol with code128A's firstNode.
			stopSymbol = '\u00FF';
			allowedSymbols = ClientSettings.CloneDirectory(29597);
			intercharacterGapSize = 0;
			enableCheckSum = true;
			showCheckSum = false;
		}
		/// <summary>
		/// Generates check sum symbols.
		/// </summary>
		/// <returns>Array of char of length 1.</returns>
		protected internal override char[] GetCheckSumSymbols()
		{
			if (enableCheckSum)
			{
				// Called for its side effects as well: it rebuilds currentOptions, startSymbol and
				// managerHandle for the current data, and the steps below read them.
				string barcodeData = GetDataToEncode(data);

				// Mirrors the sum in GetDataToEncode: the start entry's ListPage plus each encoded
				// key's ListPage times its 1-based position, so the key at index 0 has weight 1.
				int sum = currentOptions[startSymbol].ListPage;

				for (int i = 0; i < barcodeData.Length; i++)
				{
					// Keys missing from the dictionary add nothing. Every character
					// GetDataToEncode returns is stored in it first.
					if (currentOptions.ContainsKey(barcodeData[i]))
					{
						sum += currentOptions[barcodeData[i]].ListPage * (i + 1);
					}
				}

				sum %= 103;

				char symbol = '\0';

				if (isMixedBarcode)
				{
					// Adding managerHandle turns the sum back into the key GeneratePartition chose
					// for the check entry, e.g. sum 5 with managerHandle 256 gives key 261. This
					// relies on the sum here matching the one GetDataToEncode computed.
					symbol = (char)(sum + managerHandle);
				}
				else
				{
					symbol = GetSymbolByValue(sum);
				}

				return new char[] { symbol };
			}

			// With check sums disabled no check symbol is produced.
			return null;
		}
		/// <summary>
		/// Returns data to encode.
		/// </summary>
		/// <param name="originalData">Original barcode content.</param>
		protected override string GetDataToEncode(string originalData)
		{
			// Running weighted sum, seeded with 103, 104 or 105 according to which helper supplies
			// the start symbol. Each appended key then adds its ListPage times its position i.
			int sum = 0;

			EditorSettings settings = null;

			// The helpers supply start (syncObjectHandle) and stop (firstNode) characters and
			// EditorSettings entries through DisconnectClient. FormatDatabase.IndexOf tests
			// whether a character belongs to a helper's table.
			PdfCode128ABarcode code128A = new PdfCode128ABarcode();
			PdfCode128BBarcode code128B = new PdfCode128BBarcode();
			PdfCode128CBarcode code128C = new PdfCode128CBarcode();

			// Cleared on every call, so entries and generated keys never carry over from earlier
			// data.
			currentOptions.Clear();

			// Null or empty data gets only the start, stop and '\0' entries from code128A, and
			// managerHandle stays as it was.
			if (string.IsNullOrEmpty(originalData))
			{
                startSymbol = code128A.syncObjectHandle;
                currentOptions[code128A.syncObjectHandle] = code128A.DisconnectClient[code128A.syncObjectHandle];
                stopSymbol = code128A.firstNode;
                currentOptions[code128A.firstNode] = code128A.DisconnectClient[code128A.firstNode];
				currentOptions['\0'] = code128A.DisconnectClient['\0'];
				return "";
			}
			else if (originalData.Length == 1)
			{
				// A single character uses code128A when its table holds it, otherwise code128B.
				// Its entry is stored under the character itself.
				if (code128A.FormatDatabase.IndexOf(originalData[0]) != -1)
				{
					sum = 103;
                    startSymbol = code128A.syncObjectHandle;
                    currentOptions[code128A.syncObjectHandle] = code128A.DisconnectClient[code128A.syncObjectHandle];
                    stopSymbol = code128A.firstNode;
                    currentOptions[code128A.firstNode] = code128A.DisconnectClient[code128A.firstNode];
					currentOptions[originalData[0]] = code128A.DisconnectClient[originalData[0]];
					settings = code128A.DisconnectClient[originalData[0]];
					// The lone character has weight 1. For example, with a ListPage of 10 the sum
					// is (103 + 10) % 103 = 10.
					sum = (sum + settings.ListPage) % 103;
					char symbol1 = code128A.GetSymbolByValue(sum);
					// The check entry goes under a free key, and managerHandle records how far
					// that key sits above the sum.
					char managerHandle1 = GeneratePartition((char)sum);
					this.managerHandle = managerHandle1 - sum;
					currentOptions[managerHandle1] = code128A.DisconnectClient[symbol1];

					return originalData;
				}
				// The character is not in code128A's table, so code128B supplies the start, stop
				// and entries, with the sum seeded at 104.
				sum = 104;
                startSymbol = code128B.syncObjectHandle;
                currentOptions[code128B.syncObjectHandle] = code128B.DisconnectClient[code128B.syncObjectHandle];
                stopSymbol = code128B.firstNode;
                currentOptions[code128B.firstNode] = code128B.DisconnectClient[code128B.firstNode];
				currentOptions[originalData[0]] = code128B.DisconnectClient[originalData[0]];
				settings = code128B.DisconnectClient[originalData[0]];
				sum = (sum + settings.ListPage) % 103;
				char symbol2 = code128B.GetSymbolByValue(sum);
				char managerHandle2 = GeneratePartition((char)sum);
				this.managerHandle = managerHandle2 - sum;
				currentOptions[managerHandle2] = code128B.DisconnectClient[symbol2];

				return originalData;
			}

			// skipSymbol holds the CloneDirectory string for 15614, 12252 or 29865, marking the
			// active table as code128A, code128B or code128C. indexOffset is the next unread input
			// position, manager collects the output keys, and i is the next weight.
			string skipSymbol = "";
			int indexOffset = 0;
			StringBuilder manager = new StringBuilder();
			int i = 1;
			// The opening is chosen in this order: two leading digits start code128C; two
			// characters in code128B's table start code128B; two in code128A's table start
			// code128A; otherwise the first character alone picks code128B if it has it, else
			// code128A.
			if (char.IsDigit(originalData[0]) && char.IsDigit(originalData[1]))
			{
				skipSymbol = ClientSettings.CloneDirectory(29865);
				sum = 105;
                startSymbol = code128C.syncObjectHandle;
                currentOptions[code128C.syncObjectHandle] = code128C.DisconnectClient[code128C.syncObjectHandle];
				// Two digits pack into one value, e.g. "47" gives 4*10+7 = 47. That value is both
				// the code128C lookup key and the base for a free dictionary key.
				char data = (char)((originalData[0] - '0') * 10 + originalData[1] - '0');
				char symbol3 = GeneratePartition(data);
				currentOptions[symbol3] = code128C.DisconnectClient[data];
				manager.Append(symbol3);
				indexOffset += 2;
				settings = code128C.DisconnectClient[data];
				sum += (settings.ListPage) * i;
				i++;
			}
			else if (code128B.FormatDatabase.IndexOf(originalData[0]) != -1 && code128B.FormatDatabase.IndexOf(originalData[1]) != -1)
			{
				skipSymbol = ClientSettings.CloneDirectory(12252);
				sum = 104;
                startSymbol = code128B.syncObjectHandle;
                currentOptions[code128B.syncObjectHandle] = code128B.DisconnectClient[code128B.syncObjectHandle];
				// Each character gets its own key from GeneratePartition, so two equal characters
				// map to separate entries.
				char symbol4 = GeneratePartition(originalData[0]);
				currentOptions[symbol4] = code128B.DisconnectClient[originalData[0]];
				manager.Append(symbol4);
				symbol4 = (GeneratePartition(originalData[1]));
				currentOptions[symbol4] = code128B.DisconnectClient[originalData[1]];
				manager.Append(symbol4);
				indexOffset += 2;
				settings = code128B.DisconnectClient[originalData[0]];
				sum += (settings.ListPage) * i;
				i++;
				settings = code128B.DisconnectClient[originalData[1]];
				sum += (settings.ListPage) * i;
				i++;
			}
			else if (code128A.FormatDatabase.IndexOf(originalData[0]) != -1 && code128A.FormatDatabase.IndexOf(originalData[1]) != -1)
			{
				skipSymbol = ClientSettings.CloneDirectory(15614);
				sum = 103;
                startSymbol = code128A.syncObjectHandle;
                currentOptions[code128A.syncObjectHandle] = code128A.DisconnectClient[code128A.syncObjectHandle];
				char symbol5 = GeneratePartition(originalData[0]);
				currentOptions[symbol5] = code128A.DisconnectClient[originalData[0]];
				manager.Append(symbol5);
				symbol5 = (GeneratePartition(originalData[1]));
				currentOptions[symbol5] = code128A.DisconnectClient[originalData[1]];
				manager.Append(symbol5);
				indexOffset += 2;
				settings = code128A.DisconnectClient[originalData[0]];
				sum += (settings.ListPage) * i;
				i++;
				settings = code128A.DisconnectClient[originalData[1]];
				sum += (settings.ListPage) * i;
				i++;
			}
			else if (code128B.FormatDatabase.IndexOf(originalData[0]) != -1)
			{
				skipSymbol = ClientSettings.CloneDirectory(12252);
				sum = 104;
                startSymbol = code128B.syncObjectHandle;
                currentOptions[code128B.syncObjectHandle] = code128B.DisconnectClient[code128B.syncObjectHandle];
				char symbol6 = GeneratePartition(originalData[0]);
				currentOptions[symbol6] = code128B.DisconnectClient[originalData[0]];
				manager.Append(symbol6);
				indexOffset++;
				settings = code128B.DisconnectClient[originalData[0]];
				sum += (settings.ListPage) * i;
				i++;
			}
			else
			{
				skipSymbol = ClientSettings.CloneDirectory(15614);
				sum = 103;
                startSymbol = code128A.syncObjectHandle;
                currentOptions[code128A.syncObjectHandle] = code128A.DisconnectClient[code128A.syncObjectHandle];
				char symbol7 = GeneratePartition(originalData[0]);
				currentOptions[symbol7] = code128A.DisconnectClient[originalData[0]];
				manager.Append(symbol7);
				indexOffset++;
				settings = code128A.DisconnectClient[originalData[0]];
				sum += (settings.ListPage) * i;
				i++;
			}

			// Each pass either consumes input or only switches the active table; after a switch,
			// the next pass encodes with the new table.
			while (indexOffset < originalData.Length)
			{
				if (skipSymbol == ClientSettings.CloneDirectory(15614))
				{
					// k counts the run of digits starting at indexOffset.
					int k = 0;
					for (; indexOffset + k < originalData.Length; k++)
					{
						if (!char.IsDigit(originalData[indexOffset + k]))
						{
							break;
						}
					}
					if (k >= 4)
					{
						skipSymbol = ClientSettings.CloneDirectory(29865);
						manager.Append('\u00FC');
						currentOptions['\u00FC'] = code128A.DisconnectClient['\u00FC'];
						settings = code128A.DisconnectClient['\u00FC'];
						sum += (settings.ListPage) * i;
						i++;
						continue;
					}
					if (code128A.FormatDatabase.IndexOf(originalData[indexOffset]) != -1)
					{
						char symbol13 = GeneratePartition(originalData[indexOffset]);
						manager.Append(symbol13);
						currentOptions[symbol13] = code128A.DisconnectClient[originalData[indexOffset]];
						settings = code128A.DisconnectClient[originalData[indexOffset]];
						sum += (settings.ListPage) * i;
						i++;
						indexOffset++;
					}
					else if (code128B.FormatDatabase.IndexOf(originalData[indexOffset]) != -1)
					{
						if (indexOffset + 1 < originalData.Length)
						{
							if (code128B.FormatDatabase.IndexOf(originalData[indexOffset + 1]) != -1)
							{
								skipSymbol = ClientSettings.CloneDirectory(12252);
								manager.Append('\u00FB');
								currentOptions['\u00FB'] = code128A.DisconnectClient['\u00FB'];
								settings = code128A.DisconnectClient['\u00FB'];
								sum += (settings.ListPage) * i;
								i++;
								continue;
							}
						}
						// Switch symbols are stored under their literal keys, not through
						// GeneratePartition, so repeated uses share one entry.
						manager.Append('\u00F4');
						currentOptions['\u00F4'] = code128A.DisconnectClient['\u00F4'];
						char symbol14 = GeneratePartition(originalData[indexOffset]);
						manager.Append(symbol14);
						currentOptions[symbol14] = code128B.DisconnectClient[originalData[indexOffset]];
						settings = code128A.DisconnectClient['\u00F4'];
						sum += (settings.ListPage) * i;
						i++;
						settings = code128B.DisconnectClient[originalData[indexOffset]];
						sum += (settings.ListPage) * i;
						i++;
						indexOffset++;
					}
				}
				if (skipSymbol == ClientSettings.CloneDirectory(12252))
				{
					// Same digit-run test as in the code128A state.
					int k = 0;
					while (indexOffset + k < originalData.Length)
					{
						if (!char.IsDigit(originalData[indexOffset + k]))
						{
							break;
						}
						k++;
					}
					if (k >= 4)
					{
						skipSymbol = ClientSettings.CloneDirectory(29865);
						manager.Append('\u00FC');
						currentOptions['\u00FC'] = code128B.DisconnectClient['\u00FC'];
						settings = code128B.DisconnectClient['\u00FC'];
						sum += (settings.ListPage) * i;
						i++;
						continue;
					}
					if (code128B.FormatDatabase.IndexOf(originalData[indexOffset]) != -1)
					{
						char symbol15 = GeneratePartition(originalData[indexOffset]);
						manager.Append(symbol15);
						currentOptions[symbol15] = code128B.DisconnectClient[originalData[indexOffset]];
						settings = code128B.DisconnectClient[originalData[indexOffset]];
						sum += (settings.ListPage) * i;
						i++;
						indexOffset++;
					}
					else if (code128A.FormatDatabase.IndexOf(originalData[indexOffset]) != -1)
					{
						if (indexOffset + 1 < originalData.Length)
						{
							if (code128A.FormatDatabase.IndexOf(originalData[indexOffset + 1]) != -1)
							{
								skipSymbol = ClientSettings.CloneDirectory(15614);
								manager.Append('\u00FA');
								currentOptions['\u00FA'] = code128B.DisconnectClient['\u00FA'];
								settings = code128B.DisconnectClient['\u00FA'];
								sum += (settings.ListPage) * i;
								i++;
								continue;
							}
						}
						manager.Append('\u00F4');
						currentOptions['\u00F4'] = code128B.DisconnectClient['\u00F4'];
						char symbol16 = GeneratePartition(originalData[indexOffset]);
						manager.Append(symbol16);
						currentOptions[symbol16] = code128A.DisconnectClient[originalData[indexOffset]];
						settings = code128B.DisconnectClient['\u00F4'];
						sum += (settings.ListPage) * i;
						i++;
						settings = code128A.DisconnectClient[originalData[indexOffset]];
						sum += (settings.ListPage) * i;
						i++;
						indexOffset++;
					}
				}
				if (skipSymbol == ClientSettings.CloneDirectory(29865))
				{
					// In the code128C state two digits become one value, e.g. "09" gives 9. A
					// single trailing digit or a non-digit falls through to the table switches
					// below.
					if (indexOffset + 1 < originalData.Length)
					{
						if (char.IsDigit(originalData[indexOffset]) && char.IsDigit(originalData[indexOffset + 1]))
						{
							char data = (char)((originalData[indexOffset] - '0') * 10 + (originalData[indexOffset + 1] - '0'));
							char symbol12 = GeneratePartition(data);
							currentOptions[symbol12] = code128C.DisconnectClient[data];
							manager.Append(symbol12);
							indexOffset += 2;
							settings = code128C.DisconnectClient[data];
							sum += (settings.ListPage) * i;
							i++;
							continue;
						}
					}
					if (indexOffset + 1 < originalData.Length)
					{
						if (code128B.FormatDatabase.IndexOf(originalData[indexOffset]) != -1)
						{
							if (code128B.FormatDatabase.IndexOf(originalData[indexOffset + 1]) != -1)
							{
								skipSymbol = ClientSettings.CloneDirectory(12252);
								manager.Append('\u00FB');
								currentOptions['\u00FB'] = code128C.DisconnectClient['\u00FB'];
								settings = code128C.DisconnectClient['\u00FB'];
								sum += (settings.ListPage) * i;
								i++;
								continue;
							}
						}
					}
					if (indexOffset + 1 < originalData.Length)
					{
						if (code128A.FormatDatabase.IndexOf(originalData[indexOffset]) != -1)
						{
							if (code128A.FormatDatabase.IndexOf(originalData[indexOffset]) != -1)
							{
								skipSymbol = ClientSettings.CloneDirectory(15614);
								manager.Append('\u00FA');
								currentOptions['\u00FA'] = code128C.DisconnectClient['\u00FA'];
								settings = code128C.DisconnectClient['\u00FA'];
								sum += (settings.ListPage) * i;
								i++;
								continue;
							}
						}
					}
					// This is also reached for a final lone character: switch to code128B if its
					// table holds the character, otherwise to code128A, then loop again to encode
					// it.
					if (code128B.FormatDatabase.IndexOf(originalData[indexOffset]) != -1)
					{
						skipSymbol = ClientSettings.CloneDirectory(12252);
						manager.Append('\u00FB');
						currentOptions['\u00FB'] = code128C.DisconnectClient['\u00FB'];
						settings = code128C.DisconnectClient['\u00FB'];
						sum += (settings.ListPage) * i;
						i++;
					}
					else
					{
						skipSymbol = ClientSettings.CloneDirectory(15614);
						manager.Append('\u00FA');
						currentOptions['\u00FA'] = code128C.DisconnectClient['\u00FA'];
						settings = code128C.DisconnectClient['\u00FA'];
						sum += (settings.ListPage) * i;
						i++;
					}
				}
			}

			// Each key in manager was weighted by its 1-based position, matching what
			// GetCheckSumSymbols reapplies.
			sum %= 103;

			// The check entry always comes from code128A's table, whichever table was active at
			// the end.
			char symbol = code128A.GetSymbolByValue(sum);

			char checkSumHandle = GeneratePartition((char)sum);
			// Lets GetCheckSumSymbols find this key from its own sum, e.g. sum 40 moved to key 296
			// gives 256.
			this.managerHandle = checkSumHandle - sum;
			currentOptions[checkSumHandle] = code128A.DisconnectClient[symbol];

            // The stop symbol is code128A's regardless of the starting table.
            stopSymbol = code128A.firstNode;
            currentOptions[code128A.firstNode] = code128A.DisconnectClient[code128A.firstNode];

			// Only the data and switch keys are returned. The start, check and stop entries live
			// in currentOptions and startSymbol/stopSymbol.
			return manager.ToString();
		}
		/// <summary>
		/// Returns the first of c, c+256, c+512 and so on that is not yet a key in currentOptions;
		/// e.g. if 'A' (65) is taken, 321 is tried next. It does not add the key, so the caller
		/// must store an entry under it before the next call, or the same key is handed out twice.
		/// </summary>
		private char GeneratePartition(char syncObjectHandle)
		{
            while (currentOptions.ContainsKey(syncObjectHandle))
            {
                syncObjectHandle = (char)(syncObjectHandle + 256);
            }
			return syncObjectHandle;
		}
	}
}
