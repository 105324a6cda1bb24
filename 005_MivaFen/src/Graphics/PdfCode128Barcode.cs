/*
 * Builds the symbol sequence and check character for a Code 128 barcode whose content can mix the
 * A, B and C code sets. GetDataToEncode walks the input, picks a start set, and latches or shifts
 * between sets as the characters require. It fills the shared rootNode map with one pattern entry
 * per emitted key, renaming repeated characters through GetUnusedSymbol so that every key stays
 * distinct. It also runs the weighted check sum and records in checkSymbolOffset which key holds
 * the check pattern. GetCheckSumSymbols calls GetDataToEncode again, so rootNode is rebuilt before
 * the sum is read back from it, and then uses that offset to name the check key.
 */
using System.Text;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Specifies a CODE128 barcode element.
	/// </summary>
	public class PdfCode128Barcode : Pdf1DBarcode
	{		
		#region Fields
		/// <summary>
		/// When true, GetCheckSumSymbols returns the remapped check key chosen by GetDataToEncode
		/// instead of a symbol looked up by value; the constructor sets it true and it is protected
		/// so derived classes can change it.
		/// </summary>
		protected bool isMixedBarcode;
		/// <summary>
		/// Gap between the rootNode key that holds the check pattern and the check value itself, so
		/// total + checkSymbolOffset yields that key; a value of 5 stored under key 261 gives 256.
		/// Only the single- and multi-character paths of GetDataToEncode update it.
		/// </summary>
		private int checkSymbolOffset;

		/// <summary>
		/// Marker keys for set latches and the one-character shift. They are appended as they are,
		/// without GetUnusedSymbol, and each time rootNode maps them to the pattern from whichever
		/// set is active when they are emitted.
		/// </summary>
		private const char codeASwitchSymbol = 'ú';
		private const char codeBSwitchSymbol = 'û';
		private const char codeCSwitchSymbol = 'ü';
		private const char shiftSymbol = 'ô';
		#endregion

		#region Constructors

		/// <summary>
		/// Creates instance of the CODE128 barcode.
		/// </summary>
		public PdfCode128Barcode()
		{		
			QuietZones.Left = QuietZones.Right = 10;

			isMixedBarcode = true;
		}

		/// <summary>
		/// Creates instance of the CODE128 barcode.
		/// </summary>
		/// <param name="data">CODE128 data.</param>
		public PdfCode128Barcode(
			string data): this()
		{			
			Data = data;
		}

		#endregion

		#region Overridden Methods

		/// <summary>
		/// Method is overridden in derived classes.
		/// </summary>
		protected override void Initialize()
		{
			// Provisional only: every path of GetDataToEncode replaces stopSymbol with the A set's
			// stop value.
			stopSymbol = 'ÿ';

			allowedSymbols = "0123456789";
			intercharacterGapSize = 0;
			enableCheckSum = true;
			showCheckSum = false;
		}

		/// <summary>
		/// Gets data for check sum.
		/// </summary>
		/// <returns>The data that is used for calculation of check sum.</returns>
		protected internal override char[] GetCheckSumSymbols()
		{
			if (enableCheckSum == true)
			{
				// GetDataToEncode clears and rebuilds rootNode, startSymbol and checkSymbolOffset,
				// so the lookups below read the mapping for the current data.
				string dataToEncode = GetDataToEncode(data);

				// Weighted sum: the start entry's DeleteAddin plus each key's DeleteAddin times
				// its 1-based position; keys absent from rootNode add nothing.
				int total = rootNode[startSymbol].DeleteAddin;

				for (int i = 0; i < dataToEncode.Length; i++)
				{
					if (rootNode.ContainsKey(dataToEncode[i]))
					{
						total = total + rootNode[dataToEncode[i]].DeleteAddin * (i + 1);
					}
				}

				// Example: a start value of 104 plus one key of value 33 at position 1 gives 137,
				// and 137 % 103 = 34.
				total = total % 103;

				char result = '\0';

				if (isMixedBarcode == true)
				{
					// Adds the offset back to reach the key that GetDataToEncode registered for
					// the check pattern; with value 34 stored under key 290, the offset is 256 and
					// the result is (char)290.
					result = (char)(total + checkSymbolOffset);
				}
				else
				{
					result = GetSymbolByValue(total);
				}

				return new char[] { result };
			}
			else
			{
				// Null signals that no check character is added.
				return null;
			}
		}

		/// <summary>
		/// Returns the sequence of rootNode keys that form the data part and, as side effects, sets
		/// startSymbol, stopSymbol, checkSymbolOffset and the whole rootNode map. The three new
		/// barcodes serve only as lookup tables: their AddDevice strings decide which set can hold
		/// a character, and their ConnectMenuItem maps supply the pattern entries.
		/// </summary>
		protected override string GetDataToEncode(string originalData)
		{
			int total = 0;

			PdfCode128ABarcode code128ACode = new PdfCode128ABarcode();
			PdfCode128BBarcode code128BCode = new PdfCode128BBarcode();
			PdfCode128CBarcode code128CCode = new PdfCode128CBarcode();

			// Clearing first matters because GetUnusedSymbol treats any existing key as taken, so
			// entries left from a previous call would push the new keys further apart.
			rootNode.Clear();

			#region check for empty data string

			// Empty input yields only the A start and stop entries plus one entry under '\0';
			// checkSymbolOffset keeps whatever value the previous call left.
			if (string.IsNullOrEmpty(originalData) == true)
			{
				startSymbol = code128ACode.nodeInitialized;
				rootNode[code128ACode.nodeInitialized] = code128ACode.ConnectMenuItem[code128ACode.nodeInitialized];
				stopSymbol = code128ACode.nextData;
				rootNode[code128ACode.nextData] = code128ACode.ConnectMenuItem[code128ACode.nextData];

				rootNode['\0'] = code128ACode.ConnectMenuItem['\0'];

				return "";
			}

			#endregion

			// A single character is stored under its own key without renaming, in set A if the A
			// list holds it and in set B otherwise.
			if (originalData.Length == 1)
			{
				if (code128ACode.AddDevice.IndexOf(originalData[0]) != -1)
				{
					total = 103;

					startSymbol = code128ACode.nodeInitialized;
					rootNode[code128ACode.nodeInitialized] = code128ACode.ConnectMenuItem[code128ACode.nodeInitialized];
					stopSymbol = code128ACode.nextData;
					rootNode[code128ACode.nextData] = code128ACode.ConnectMenuItem[code128ACode.nextData];
					rootNode[originalData[0]] = code128ACode.ConnectMenuItem[originalData[0]];

					// Example: a start total of 103 plus a character value of 17 gives 120 % 103 =
					// 17; the check pattern is the A symbol for 17, stored under the first free
					// key among 17, 273, 529 and so on.
					total = (total + code128ACode.ConnectMenuItem[originalData[0]].DeleteAddin) % 103;

					char symbol = code128ACode.GetSymbolByValue(total);
					char tmp = GetUnusedSymbol((char)total);

					checkSymbolOffset = tmp - total;

					rootNode[tmp] = code128ACode.ConnectMenuItem[symbol];

					// Returned unchanged because its one character is already a valid rootNode
					// key.
					return originalData;
				}
				else
				{
					total = 104;

					startSymbol = code128BCode.nodeInitialized;
					rootNode[code128BCode.nodeInitialized] = code128BCode.ConnectMenuItem[code128BCode.nodeInitialized];
					stopSymbol = code128BCode.nextData;
					rootNode[code128BCode.nextData] = code128BCode.ConnectMenuItem[code128BCode.nextData];
					rootNode[originalData[0]] = code128BCode.ConnectMenuItem[originalData[0]];

					total = (total + code128BCode.ConnectMenuItem[originalData[0]].DeleteAddin) % 103;

					char symbol = code128BCode.GetSymbolByValue(total);
					char tmp = GetUnusedSymbol((char)total);

					checkSymbolOffset = tmp - total;

					rootNode[tmp] = code128BCode.ConnectMenuItem[symbol];

					return originalData;
				}
			}
			else	// more than one character to encode
			{
				StringBuilder dataToEncode = new StringBuilder();

				// activeCode names the set in force, pos is the next unread index and multiple is
				// the 1-based weight of the next emitted key.
				string activeCode = "";
				int pos = 0;
				int multiple = 1;

				// Opening set: two leading digits start set C. Otherwise two characters both in B
				// start B, both in A start A, and failing that the first character alone decides
				// between B and A.
				if (char.IsDigit(originalData[0]) == true && char.IsDigit(originalData[1]) == true)
				{
					activeCode = "code128CCode";
					total = 105;

					startSymbol = code128CCode.nodeInitialized;
					rootNode[code128CCode.nodeInitialized] = code128CCode.ConnectMenuItem[code128CCode.nodeInitialized];

					// Set C packs two digits into one value, so "42" becomes char 42, which is
					// renamed if that key is already taken.
					char tmp = (char)((originalData[0] - '0') * 10 + (originalData[1] - '0'));

					char symbol = GetUnusedSymbol(tmp);

					rootNode[symbol] = code128CCode.ConnectMenuItem[tmp];

					dataToEncode.Append(symbol);

					pos += 2;

					total = total + code128CCode.ConnectMenuItem[tmp].DeleteAddin * multiple; multiple++;
				}
				else if (code128BCode.AddDevice.IndexOf(originalData[0]) != -1 && code128BCode.AddDevice.IndexOf(originalData[1]) != -1)
				{
					activeCode = "code128BCode";
					total = 104;

					startSymbol = code128BCode.nodeInitialized;
					rootNode[code128BCode.nodeInitialized] = code128BCode.ConnectMenuItem[code128BCode.nodeInitialized];

					// Each character goes through GetUnusedSymbol so that a repeat gets its own
					// key; the second 'x' in "xx" lands at 'x' + 256.
					char symbol = GetUnusedSymbol(originalData[0]);

					rootNode[symbol] = code128BCode.ConnectMenuItem[originalData[0]];

					dataToEncode.Append(symbol);

					symbol = GetUnusedSymbol(originalData[1]);

					rootNode[symbol] = code128BCode.ConnectMenuItem[originalData[1]];

					dataToEncode.Append(symbol);

					pos += 2;

					total = total + code128BCode.ConnectMenuItem[originalData[0]].DeleteAddin * multiple; multiple++;
					total = total + code128BCode.ConnectMenuItem[originalData[1]].DeleteAddin * multiple; multiple++;
				}
				else if (code128ACode.AddDevice.IndexOf(originalData[0]) != -1 && code128ACode.AddDevice.IndexOf(originalData[1]) != -1)
				{
					activeCode = "code128ACode";
					total = 103;

					startSymbol = code128ACode.nodeInitialized;
					rootNode[code128ACode.nodeInitialized] = code128ACode.ConnectMenuItem[code128ACode.nodeInitialized];


					char symbol = GetUnusedSymbol(originalData[0]);

					rootNode[symbol] = code128ACode.ConnectMenuItem[originalData[0]];

					dataToEncode.Append(symbol);

					symbol = GetUnusedSymbol(originalData[1]);

					rootNode[symbol] = code128ACode.ConnectMenuItem[originalData[1]];

					dataToEncode.Append(symbol);

					pos += 2;

					total = total + code128ACode.ConnectMenuItem[originalData[0]].DeleteAddin * multiple; multiple++;
					total = total + code128ACode.ConnectMenuItem[originalData[1]].DeleteAddin * multiple; multiple++;
				}
				else if (code128BCode.AddDevice.IndexOf(originalData[0]) != -1)
				{
					activeCode = "code128BCode";
					total = 104;

					startSymbol = code128BCode.nodeInitialized;
					rootNode[code128BCode.nodeInitialized] = code128BCode.ConnectMenuItem[code128BCode.nodeInitialized];


					char symbol = GetUnusedSymbol(originalData[0]);

					rootNode[symbol] = code128BCode.ConnectMenuItem[originalData[0]];

					dataToEncode.Append(symbol);

					pos++;

					total = total + code128BCode.ConnectMenuItem[originalData[0]].DeleteAddin * multiple; multiple++;
				}
				else
				{
					activeCode = "code128ACode";
					total = 103;

					startSymbol = code128ACode.nodeInitialized;
					rootNode[code128ACode.nodeInitialized] = code128ACode.ConnectMenuItem[code128ACode.nodeInitialized];


					char symbol = GetUnusedSymbol(originalData[0]);

					rootNode[symbol] = code128ACode.ConnectMenuItem[originalData[0]];

					dataToEncode.Append(symbol);

					pos++;

					total = total + code128ACode.ConnectMenuItem[originalData[0]].DeleteAddin * multiple; multiple++;
				}

				// Each pass either consumes one or two characters or emits a latch without
				// advancing. The three set blocks are separate ifs, so after a latch the block for
				// the new set runs in the same pass.
				while (pos < originalData.Length)
				{
					// A character found in neither the A list nor the B list aborts the whole
					// build.
					if (code128ACode.AddDevice.IndexOf(originalData[pos]) == -1 && code128BCode.AddDevice.IndexOf(originalData[pos]) == -1)
					{
						throw new System.ArgumentException("Data contains a character that cannot be encoded in CODE128.");
					}

					if (activeCode == "code128ACode")
					{
						// 4 or more digits for C code
						int k = 0;

						// k counts the run of digits starting at pos. A run of four or more
						// latches to set C, so "AB1234" switches at the '1'.
						while (pos + k < originalData.Length)
						{
							if (char.IsDigit(originalData[pos + k]) == false)
							{
								break;
							}

							k++;
						}

						if (k >= 4)
						{
							activeCode = "code128CCode";
							
							// The latch pattern comes from the A table because the latch is
							// emitted while A is active. pos is not advanced, so the C block below
							// consumes the digits.
							dataToEncode.Append(codeCSwitchSymbol);
							rootNode[codeCSwitchSymbol] = code128ACode.ConnectMenuItem[codeCSwitchSymbol];

							total = total + code128ACode.ConnectMenuItem[codeCSwitchSymbol].DeleteAddin * multiple; multiple++;
						}
						else if (code128ACode.AddDevice.IndexOf(originalData[pos]) != -1)
						{
							char symbol = GetUnusedSymbol(originalData[pos]);

							dataToEncode.Append(symbol);
							rootNode[symbol] = code128ACode.ConnectMenuItem[originalData[pos]];

							total = total + code128ACode.ConnectMenuItem[originalData[pos]].DeleteAddin * multiple; multiple++;

							pos++;
						}
						else if (code128BCode.AddDevice.IndexOf(originalData[pos]) != -1)
						{
							// A B-only character followed by another B character latches to B. A
							// lone one is sent as the shift key plus its B pattern, and set A
							// stays active.
							if (pos + 1 < originalData.Length && code128BCode.AddDevice.IndexOf(originalData[pos + 1]) != -1)
							{
								activeCode = "code128BCode";

								dataToEncode.Append(codeBSwitchSymbol);
								rootNode[codeBSwitchSymbol] = code128ACode.ConnectMenuItem[codeBSwitchSymbol];

								total = total + code128ACode.ConnectMenuItem[codeBSwitchSymbol].DeleteAddin * multiple; multiple++;

							}
							else
							{                                                            
								dataToEncode.Append(shiftSymbol);
								rootNode[shiftSymbol] = code128ACode.ConnectMenuItem[shiftSymbol];

								char symbol = GetUnusedSymbol(originalData[pos]);

								dataToEncode.Append(symbol);
								rootNode[symbol] = code128BCode.ConnectMenuItem[originalData[pos]];

								total = total + code128ACode.ConnectMenuItem[shiftSymbol].DeleteAddin * multiple; multiple++;
								total = total + code128BCode.ConnectMenuItem[originalData[pos]].DeleteAddin * multiple; multiple++;

								pos++;
							}
						}
					}

					// Mirrors the set A block with the roles of A and B swapped; the latch and
					// shift keys take their patterns from the B table.
					if (activeCode == "code128BCode")
					{
						// 4 or more digits for C code
						int k = 0;

						while (pos + k < originalData.Length)
						{
							if (char.IsDigit(originalData[pos + k]) == false)
							{
								break;
							}

							k++;
						}

						if (k >= 4)
						{
							activeCode = "code128CCode";

							dataToEncode.Append(codeCSwitchSymbol);
							rootNode[codeCSwitchSymbol] = code128BCode.ConnectMenuItem[codeCSwitchSymbol];
			
							total = total + code128BCode.ConnectMenuItem[codeCSwitchSymbol].DeleteAddin * multiple; multiple++;
						}
						else if (code128BCode.AddDevice.IndexOf(originalData[pos]) != -1)
						{
							char symbol = GetUnusedSymbol(originalData[pos]);

							dataToEncode.Append(symbol);
							rootNode[symbol] = code128BCode.ConnectMenuItem[originalData[pos]];

							total = total + code128BCode.ConnectMenuItem[originalData[pos]].DeleteAddin * multiple; multiple++;

							pos++;
						}
						else if (code128ACode.AddDevice.IndexOf(originalData[pos]) != -1)
						{
							if (pos + 1 < originalData.Length && code128ACode.AddDevice.IndexOf(originalData[pos + 1]) != -1)
							{
								activeCode = "code128ACode";

								dataToEncode.Append(codeASwitchSymbol);
								rootNode[codeASwitchSymbol] = code128BCode.ConnectMenuItem[codeASwitchSymbol];

								total = total + code128BCode.ConnectMenuItem[codeASwitchSymbol].DeleteAddin * multiple; multiple++;
							}
							else
							{
								dataToEncode.Append(shiftSymbol);
								rootNode[shiftSymbol] = code128BCode.ConnectMenuItem[shiftSymbol];

								char symbol = GetUnusedSymbol(originalData[pos]);

								dataToEncode.Append(symbol);
								rootNode[symbol] = code128ACode.ConnectMenuItem[originalData[pos]];

								total = total + code128BCode.ConnectMenuItem[shiftSymbol].DeleteAddin * multiple; multiple++;
								total = total + code128ACode.ConnectMenuItem[originalData[pos]].DeleteAddin * multiple; multiple++;

								pos++;
							}
						}                        
					}

					if (activeCode == "code128CCode")
					{
						// In set C a digit pair becomes one value, so "07" gives char 7. Otherwise
						// the code leaves C, preferring B when the next two characters both fit B,
						// then A, then whichever set holds the current character.
						if (pos + 1 < originalData.Length &&
							char.IsDigit(originalData[pos]) == true && char.IsDigit(originalData[pos + 1]) == true)
						{
							char value = (char)((originalData[pos] - '0') * 10 + (originalData[pos + 1] - '0'));
							char symbol = GetUnusedSymbol(value);

							rootNode[symbol] = code128CCode.ConnectMenuItem[value];
							dataToEncode.Append(symbol);

							pos += 2;

							total = total + code128CCode.ConnectMenuItem[value].DeleteAddin * multiple; multiple++;
						}
						else if (pos + 1 < originalData.Length &&
							code128BCode.AddDevice.IndexOf(originalData[pos]) != -1 &&
							code128BCode.AddDevice.IndexOf(originalData[pos + 1]) != -1)
						{
							activeCode = "code128BCode";

							// Leaving C does not advance pos; the next pass encodes the character
							// in the new set.
							dataToEncode.Append(codeBSwitchSymbol);
							rootNode[codeBSwitchSymbol] = code128CCode.ConnectMenuItem[codeBSwitchSymbol];

							total = total + code128CCode.ConnectMenuItem[codeBSwitchSymbol].DeleteAddin * multiple; multiple++;
						}
						else if (pos + 1 < originalData.Length &&
						code128ACode.AddDevice.IndexOf(originalData[pos]) != -1 &&
						code128ACode.AddDevice.IndexOf(originalData[pos]) != -1)
						{
							activeCode = "code128ACode";

							dataToEncode.Append(codeASwitchSymbol);

							rootNode[codeASwitchSymbol] = code128CCode.ConnectMenuItem[codeASwitchSymbol];

							total = total + code128CCode.ConnectMenuItem[codeASwitchSymbol].DeleteAddin * multiple; multiple++;
						}
						else if (code128BCode.AddDevice.IndexOf(originalData[pos]) != -1)
						{
							activeCode = "code128BCode";

							dataToEncode.Append(codeBSwitchSymbol);
							rootNode[codeBSwitchSymbol] = code128CCode.ConnectMenuItem[codeBSwitchSymbol];

							total = total + code128CCode.ConnectMenuItem[codeBSwitchSymbol].DeleteAddin * multiple; multiple++;
						}
						else
						{
							activeCode = "code128ACode";

							dataToEncode.Append(codeASwitchSymbol);
							rootNode[codeASwitchSymbol] = code128CCode.ConnectMenuItem[codeASwitchSymbol];

							total = total + code128CCode.ConnectMenuItem[codeASwitchSymbol].DeleteAddin * multiple; multiple++;
						}
					}
				}

				// Final check value. Its pattern is the A table's symbol for that value, stored
				// under a free key derived from the value, and checkSymbolOffset records the gap.
				total = total % 103;

				char checkSymbol = code128ACode.GetSymbolByValue(total);
				char tmpCheckSymbol = GetUnusedSymbol((char)total);


				checkSymbolOffset = tmpCheckSymbol - total;

				rootNode[tmpCheckSymbol] = code128ACode.ConnectMenuItem[checkSymbol];

				// Every non-empty input ends with the A set's stop entry.
				stopSymbol = code128ACode.nextData;
				rootNode[code128ACode.nextData] = code128ACode.ConnectMenuItem[code128ACode.nextData];

				// The result holds only data, latch and shift keys; the start, check and stop
				// entries are reached through startSymbol, rootNode and stopSymbol.
				return dataToEncode.ToString();
			}
		}

		/// <summary>
		/// Find valid node.
		/// </summary>
		/// <param name="symbol">Initial symbol.</param>
		/// <returns>Symbol that is not used yet.</returns>
		private char GetUnusedSymbol(char symbol)
		{
			// Steps up in strides of 256 until rootNode has no entry for the key. With 65 and 321
			// taken, 'A' (65) returns 577, and the low byte always keeps the original character.
			while (rootNode.ContainsKey(symbol) == true)
			{
				symbol = (char)(symbol + 256);
			}

			return symbol;
		}
		#endregion
	}
}
