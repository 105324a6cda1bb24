/*
 * Encodes an arbitrary string as a Code 128 symbol that moves between the A, B and C tables.
 * GetDataToEncode picks a start set from the first two characters, walks the rest while switching
 * sets on look-ahead, and returns a string of keys. Each key is made unique by GetUniqueSymbol and
 * mapped, in the rebuilt symbolBars, to bars copied from one of three single-set encoders created
 * on each call. The same walk keeps a weighted sum that fixes the check symbol's key and stores
 * that key's distance from the check value in checkSumOffset. GetCheckSumSymbols calls
 * GetDataToEncode again, recomputes the sum from the rebuilt table and adds checkSumOffset, so
 * symbolBars and checkSumOffset must come from the same call.
 */
using System;
using System.Text;

namespace MivaFen.Graphics
{
	public class PdfCode128Barcode : Pdf1DBarcode
	{
		/// <summary>
		/// Key of the set-change entry copied from the B or C table when the walk enters set A; the
		/// A table itself has no entry under this key.
		/// </summary>
		private const char codeASymbol = 'ú';

		public PdfCode128Barcode()
		{
			QuietZones.Left = QuietZones.Right = 10;

			// Mixed mode makes GetCheckSumSymbols build the check key by adding checkSumOffset,
			// because the keys produced by GetDataToEncode are not the tables' own characters.
			isMixedBarcode = true;
		}

		public PdfCode128Barcode(string data)
			: this()
		{
			Data = data;
		}

		protected override void Initialize()
		{
			// 'ÿ' is also the A table's stop key, which GetDataToEncode assigns again at the end
			// of each rebuild.
			stopSymbol = 'ÿ';
			// This is the A characters plus the backtick, lowercase letters, braces, tilde and
			// DEL. PdfCode128ABarcode replaces it with a narrower list after calling this method.
			allowedSymbols = "\0\x1\x2\x3\x4\x5\x6\a" +
				"\b\t\n\v\f\r\x000E\x000F\x10\x11\x12\x13\x14\x15\x16\x17\x18\x19" +
				"\x1a\x1b\x1c\x1d\x1e\x1f !\"#$%&\'()*+,-./0123456789:;<=>?" +
				"@ABCDEFGHIJKLMNOPQRSTUVWXYZ[\\]^_`abcdefghijklmnopqrstuvwxyz{|}~" +
				"\x7fðñòóô";

			// No extra space is placed between consecutive symbols.
			intercharacterGapSize = 0;

			// Turns on the computation in GetCheckSumSymbols; showCheckSum stays off.
			enableCheckSum = true;
			showCheckSum = false;
		}

		/// <summary>
		/// Decides how GetCheckSumSymbols converts the check value into a key: when true it adds
		/// checkSumOffset, and when false it calls GetSymbolByValue.
		/// </summary>
		protected bool isMixedBarcode;
		/// <summary>
		/// Difference between the check value and the key GetDataToEncode registered for it, always
		/// a multiple of 256. For example, if key 33 is taken, GetUniqueSymbol returns 289 and the
		/// offset is 256. It stays 0 until a call with non-empty data sets it.
		/// </summary>
		private int checkSumOffset;
		protected internal override char[] GetCheckSumSymbols()
		{
			// When the checksum is disabled, the method returns null rather than an empty array.
			if (enableCheckSum)
			{
				// In mixed mode this call clears and rebuilds symbolBars and checkSumOffset, so
				// every lookup below reads the new table.
				string transformedData = GetDataToEncode(data);
				// Worked example for a PdfCode128ABarcode holding "AB": the start adds 103, then
				// 33·1 + 34·2, giving 204, and 204 % 103 = 101.
				int checkSum = symbolBars[startSymbol].Value;
				for (int i = 0; i < transformedData.Length; i++)
				{
					// A character without an entry adds nothing, but it still uses up its position
					// weight i + 1.
					if (symbolBars.ContainsKey(transformedData[i]))
					{
						checkSum += symbolBars[transformedData[i]].Value * (i + 1);
					}
				}
				checkSum %= 103;
				char checkSymbol = '\0';
				// Adding the offset stored by GetDataToEncode maps the value onto the key
				// registered there, whose bars come from the A table.
				if (isMixedBarcode)
				{
					checkSymbol = (char)(checkSum + checkSumOffset);
				}
				else
				{
					// Single-set subclasses look the value up directly; the A table has an entry
					// for every value from 0 to 102.
					checkSymbol = GetSymbolByValue(checkSum);
				}
				return new char[] { checkSymbol };
			}
			return null;
		}

		/// <summary>
		/// This method rebuilds symbolBars from scratch. Each emitted character becomes a
		/// key that may be remapped, and its value is a symbol borrowed from the A, B or C set. The
		/// running checksum here only fixes which key the check symbol gets.
		/// </summary>
		protected override string GetDataToEncode(string originalData)
		{
			// Running weighted sum: the start value plus each emitted symbol's value times its
			// 1-based position pos.
			int checkSum = 0;
			MivaFen.NetCore.BarcodeCharacter aspectProvider = null;

			// Fresh single-set encoders supply the start, stop and bar entries; only the entries
			// copied into symbolBars are kept.
			PdfCode128ABarcode aBarcode = new PdfCode128ABarcode();
			PdfCode128BBarcode bBarCode = new PdfCode128BBarcode();
			PdfCode128CBarcode cBarCode = new PdfCode128CBarcode();

			// Keys from any earlier call are dropped, so GetUniqueSymbol below only has to avoid
			// collisions within this data.
			symbolBars.Clear();

			// Empty data yields just a start, a stop and a '\0' entry. GetCheckSumSymbols then
			// gets 103 % 103 = 0 from the start alone, and '\0' carries the A table's entry for
			// that value.
			if (string.IsNullOrEmpty(originalData))
			{
				startSymbol = aBarcode.StartSymbol;
				symbolBars[aBarcode.StartSymbol] = aBarcode.SymbolBars[aBarcode.StartSymbol];
				stopSymbol = aBarcode.StopSymbol;
				symbolBars[aBarcode.StopSymbol] = aBarcode.SymbolBars[aBarcode.StopSymbol];

				symbolBars['\0'] = aBarcode.SymbolBars['\0'];

				return "";
			}

			// A single character is emitted as itself, not as a unique key, because the table
			// holds only start and stop. Set A is used when the character is allowed there;
			// otherwise set B is used.
			if (originalData.Length == 1)
			{
				if (aBarcode.AllowedSymbols.IndexOf(originalData[0]) != -1)
				{
					// Example: data "!" gives 103 + 1 = 104, and 104 % 103 = 1. Key (char)1 is
					// free, so the check key is '\x1' and checkSumOffset becomes 0.
					checkSum = 103;
					startSymbol = aBarcode.StartSymbol;
					symbolBars[aBarcode.StartSymbol] = aBarcode.SymbolBars[aBarcode.StartSymbol];
					stopSymbol = aBarcode.StopSymbol;
					symbolBars[aBarcode.StopSymbol] = aBarcode.SymbolBars[aBarcode.StopSymbol];
					symbolBars[originalData[0]] = aBarcode.SymbolBars[originalData[0]];

					aspectProvider = aBarcode.SymbolBars[originalData[0]];
					checkSum = (checkSum + aspectProvider.Value) % 103;
					char symbol = aBarcode.GetSymbolByValue(checkSum);
					char symbol1 = GetUniqueSymbol((char)checkSum);
					checkSumOffset = symbol1 - checkSum;
					symbolBars[symbol1] = aBarcode.SymbolBars[symbol];

					return originalData;
				}
				else
				{
					// In the B case the start value is 104, and the check key's bars also come
					// from the B table rather than from A.
					checkSum = 104;
					startSymbol = bBarCode.StartSymbol;
					symbolBars[bBarCode.StartSymbol] = bBarCode.SymbolBars[bBarCode.StartSymbol];
					stopSymbol = bBarCode.StopSymbol;
					symbolBars[bBarCode.StopSymbol] = bBarCode.SymbolBars[bBarCode.StopSymbol];
					symbolBars[originalData[0]] = bBarCode.SymbolBars[originalData[0]];

					aspectProvider = bBarCode.SymbolBars[originalData[0]];
					checkSum = (checkSum + aspectProvider.Value) % 103;
					char symbol = bBarCode.GetSymbolByValue(checkSum);
					char symbol1 = GetUniqueSymbol((char)checkSum);
					checkSumOffset = symbol1 - checkSum;
					symbolBars[symbol1] = bBarCode.SymbolBars[symbol];

					return originalData;
				}
			}

			// result names the current set ("A", "B" or "C"), startPos is the next unread input
			// index, and pos is the weight for the next emitted symbol.
			string result = "";
			int startPos = 0;
			StringBuilder builder = new StringBuilder();
			int pos = 1;
			// The start set is chosen by the first match: two digits go to C; both characters
			// allowed in B go to B; both allowed in A go to A; a first character allowed in B goes
			// to B; anything else goes to A. B is tested before A, so a pair allowed in both sets
			// opens in B.
			if (char.IsDigit(originalData[0]) && char.IsDigit(originalData[1]))
			{
				result = "C";

				checkSum = 105;
				startSymbol = cBarCode.StartSymbol;
				symbolBars[cBarCode.StartSymbol] = cBarCode.SymbolBars[cBarCode.StartSymbol];

				// A digit pair becomes one value. For example, '4' and '7' give 4·10 + 7 = 47,
				// which is used both as the C table key and as the requested output key.
				char printChar = (char)((originalData[0] - '0') * 10 + (originalData[1] - '0'));
				char sysUsage = GetUniqueSymbol(printChar);
				symbolBars[sysUsage] = cBarCode.SymbolBars[printChar];
				builder.Append(sysUsage);
				startPos += 2;

				aspectProvider = cBarCode.SymbolBars[printChar];
				checkSum += aspectProvider.Value * pos;
				pos++;
			}
			else if (bBarCode.AllowedSymbols.IndexOf(originalData[0]) != -1 && bBarCode.AllowedSymbols.IndexOf(originalData[1]) != -1)
			{
				result = "B";

				checkSum = 104;
				startSymbol = bBarCode.StartSymbol;
				symbolBars[bBarCode.StartSymbol] = bBarCode.SymbolBars[bBarCode.StartSymbol];

				// Each data character gets its own key. In "xx", the second 'x' (120) becomes 376,
				// so both copies keep separate bars.
				char sysUsage = GetUniqueSymbol(originalData[0]);
				symbolBars[sysUsage] = bBarCode.SymbolBars[originalData[0]];
				builder.Append(sysUsage);
				sysUsage = GetUniqueSymbol(originalData[1]);
				symbolBars[sysUsage] = bBarCode.SymbolBars[originalData[1]];
				builder.Append(sysUsage);
				startPos += 2;

				aspectProvider = bBarCode.SymbolBars[originalData[0]];
				checkSum += aspectProvider.Value * pos;
				pos++;
				aspectProvider = bBarCode.SymbolBars[originalData[1]];
				checkSum += aspectProvider.Value * pos;
				pos++;
			}
			else if (aBarcode.AllowedSymbols.IndexOf(originalData[0]) != -1 && aBarcode.AllowedSymbols.IndexOf(originalData[1]) != -1)
			{
				result = "A";

				checkSum = 103;
				startSymbol = aBarcode.StartSymbol;
				symbolBars[aBarcode.StartSymbol] = aBarcode.SymbolBars[aBarcode.StartSymbol];

				char sysUsage = GetUniqueSymbol(originalData[0]);
				symbolBars[sysUsage] = aBarcode.SymbolBars[originalData[0]];
				builder.Append(sysUsage);
				sysUsage = GetUniqueSymbol(originalData[1]);
				symbolBars[sysUsage] = aBarcode.SymbolBars[originalData[1]];
				builder.Append(sysUsage);
				startPos += 2;

				aspectProvider = aBarcode.SymbolBars[originalData[0]];
				checkSum += aspectProvider.Value * pos;
				pos++;
				aspectProvider = aBarcode.SymbolBars[originalData[1]];
				checkSum += aspectProvider.Value * pos;
				pos++;
			}
			else if (bBarCode.AllowedSymbols.IndexOf(originalData[0]) != -1)
			{
				result = "B";

				checkSum = 104;

				startSymbol = bBarCode.StartSymbol;
				symbolBars[bBarCode.StartSymbol] = bBarCode.SymbolBars[bBarCode.StartSymbol];

				char sysUsage = GetUniqueSymbol(originalData[0]);
				symbolBars[sysUsage] = bBarCode.SymbolBars[originalData[0]];
				builder.Append(sysUsage);
				startPos++;

				aspectProvider = bBarCode.SymbolBars[originalData[0]];
				checkSum += aspectProvider.Value * pos;
				pos++;
			}
			else
			{
				result = "A";

				checkSum = 103;
				startSymbol = aBarcode.StartSymbol;
				symbolBars[aBarcode.StartSymbol] = aBarcode.SymbolBars[aBarcode.StartSymbol];

				char sysUsage = GetUniqueSymbol(originalData[0]);
				symbolBars[sysUsage] = aBarcode.SymbolBars[originalData[0]];
				builder.Append(sysUsage);
				startPos++;

				aspectProvider = aBarcode.SymbolBars[originalData[0]];
				checkSum += aspectProvider.Value * pos;
				pos++;
			}

			// Each pass either emits data symbols and advances startPos, or emits a set-change
			// symbol and continues without consuming input, so the next pass re-reads the same
			// character in the new set.
			while (startPos < originalData.Length)
			{
				if (result == "A")
				{
					// Counts the digits starting at startPos; four or more switch to C. For
					// "AB1234", after the letters the walk emits codeCSymbol and then the pairs 12
					// and 34. For "AB123", the three digits stay one per symbol in the current
					// set.
					int range = 0;
					while ((startPos + range) < originalData.Length)
					{
						if (!char.IsDigit(originalData[startPos + range]))
						{
							break;
						}
						range++;
					}
					if (range >= 4)
					{
						result = "C";
						builder.Append(PdfCode128ABarcode.codeCSymbol);
						// Set-change symbols use fixed keys, so repeated switches reuse one entry.
						// Its bars come from the table of the set being left.
						symbolBars[PdfCode128ABarcode.codeCSymbol] = aBarcode.SymbolBars[PdfCode128ABarcode.codeCSymbol];

						aspectProvider = aBarcode.SymbolBars[PdfCode128ABarcode.codeCSymbol];
						checkSum += aspectProvider.Value * pos;
						pos++;

						continue;
					}
					else
					{
						// A character allowed in the current set is emitted with the bars and
						// value from the A table.
						if (aBarcode.AllowedSymbols.IndexOf(originalData[startPos]) != -1)
						{
							char sysUsage = GetUniqueSymbol(originalData[startPos]);
							builder.Append(sysUsage);
							symbolBars[sysUsage] = aBarcode.SymbolBars[originalData[startPos]];

							aspectProvider = aBarcode.SymbolBars[originalData[startPos]];
							checkSum += aspectProvider.Value * pos;
							pos++;
							startPos++;
						}
						else
						{
							if (bBarCode.AllowedSymbols.IndexOf(originalData[startPos]) != -1)
							{
								// Look-ahead: the walk switches to B only when the following
								// character is also allowed in B. A last character, or one
								// followed by a character not allowed in B, is shifted instead.
								if ((startPos + 1) < originalData.Length)
								{
									if (bBarCode.AllowedSymbols.IndexOf(originalData[(startPos + 1)]) != -1)
									{
										result = "B";

										builder.Append(PdfCode128ABarcode.codeBSymbol);
										symbolBars[PdfCode128ABarcode.codeBSymbol] = aBarcode.SymbolBars[PdfCode128ABarcode.codeBSymbol];

										aspectProvider = aBarcode.SymbolBars[PdfCode128ABarcode.codeBSymbol];
										checkSum += aspectProvider.Value * pos;
										pos++;

										continue;
									}
								}
								// A shift covers one character. The shift symbol takes A-table
								// bars, the character takes B-table bars, result stays A, and both
								// symbols add to the sum at consecutive positions.
								builder.Append(PdfCode128ABarcode.shiftSymbol);
								symbolBars[PdfCode128ABarcode.shiftSymbol] = aBarcode.SymbolBars[PdfCode128ABarcode.shiftSymbol];
								char sysUsage = GetUniqueSymbol(originalData[startPos]);
								builder.Append(sysUsage);
								symbolBars[sysUsage] = bBarCode.SymbolBars[originalData[startPos]];

								aspectProvider = aBarcode.SymbolBars[PdfCode128ABarcode.shiftSymbol];
								checkSum += aspectProvider.Value * pos;
								pos++;
								aspectProvider = bBarCode.SymbolBars[originalData[startPos]];
								checkSum += aspectProvider.Value * pos;
								pos++;

								startPos++;
							}
						}
						continue;
					}
				}
				if (result == "B")
				{
					int range = 0;
					while ((startPos + range) < originalData.Length)
					{
						if (!char.IsDigit(originalData[startPos + range]))
						{
							break;
						}
						range++;
					}
					if (range >= 4)
					{
						result = "C";
						builder.Append(PdfCode128ABarcode.codeCSymbol);
						// This is the same digit-run rule as in set A, except that the switch
						// entry is copied from the B table under the same key.
						symbolBars[PdfCode128ABarcode.codeCSymbol] = bBarCode.SymbolBars[PdfCode128ABarcode.codeCSymbol];

						aspectProvider = bBarCode.SymbolBars[PdfCode128ABarcode.codeCSymbol];
						checkSum += aspectProvider.Value * pos;
						pos++;

						continue;
					}
					else
					{
						if (bBarCode.AllowedSymbols.IndexOf(originalData[startPos]) != -1)
						{
							char sysUsage = GetUniqueSymbol(originalData[startPos]);
							builder.Append(sysUsage);
							symbolBars[sysUsage] = bBarCode.SymbolBars[originalData[startPos]];

							aspectProvider = bBarCode.SymbolBars[originalData[startPos]];
							checkSum += aspectProvider.Value * pos;
							pos++;
							startPos++;
						}
						else
						{
							// This mirrors the A branch: two A characters in a row switch with
							// codeASymbol, while a single one is shifted.
							if (aBarcode.AllowedSymbols.IndexOf(originalData[startPos]) != -1)
							{
								if ((startPos + 1) < originalData.Length)
								{
									if (aBarcode.AllowedSymbols.IndexOf(originalData[(startPos + 1)]) != -1)
									{
										result = "A";
										builder.Append(codeASymbol);
										symbolBars[codeASymbol] = bBarCode.SymbolBars[codeASymbol];

										aspectProvider = bBarCode.SymbolBars[codeASymbol];
										checkSum += aspectProvider.Value * pos;
										pos++;

										continue;
									}
								}
								builder.Append(PdfCode128ABarcode.shiftSymbol);
								symbolBars[PdfCode128ABarcode.shiftSymbol] = bBarCode.SymbolBars[PdfCode128ABarcode.shiftSymbol];
								char sysUsage = GetUniqueSymbol(originalData[startPos]);
								builder.Append(sysUsage);
								symbolBars[sysUsage] = aBarcode.SymbolBars[originalData[startPos]];

								aspectProvider = bBarCode.SymbolBars[PdfCode128ABarcode.shiftSymbol];
								checkSum += aspectProvider.Value * pos;
								pos++;
								aspectProvider = aBarcode.SymbolBars[originalData[startPos]];
								checkSum += aspectProvider.Value * pos;
								pos++;

								startPos++;
							}
						}
						continue;
					}
				}
				if (result == "C")
				{
					// Pairs are taken only while two digits remain; the startPos + 1 test keeps
					// the second index in range.
					if ((startPos + 1) < originalData.Length && char.IsDigit(originalData[startPos]))
					{
						if (char.IsDigit(originalData[startPos + 1]))
						{
							char printChar = (char)((originalData[startPos] - '0') * 10 + (originalData[startPos + 1] - '0'));
							char sysUsage = GetUniqueSymbol(printChar);
							symbolBars[sysUsage] = cBarCode.SymbolBars[printChar];
							builder.Append(sysUsage);

							startPos += 2;

							aspectProvider = cBarCode.SymbolBars[printChar];
							checkSum += aspectProvider.Value * pos;
							pos++;

							continue;
						}
					}
					// Otherwise the walk leaves C for B when the next two characters are both
					// allowed in B.
					if ((startPos + 1) < originalData.Length)
					{
						if (bBarCode.AllowedSymbols.IndexOf(originalData[startPos]) != -1)
						{
							if (bBarCode.AllowedSymbols.IndexOf(originalData[(startPos + 1)]) != -1)
							{
								result = "B";

								builder.Append(PdfCode128ABarcode.codeBSymbol);
								symbolBars[PdfCode128ABarcode.codeBSymbol] = cBarCode.SymbolBars[PdfCode128ABarcode.codeBSymbol];

								aspectProvider = cBarCode.SymbolBars[PdfCode128ABarcode.codeBSymbol];
								checkSum += aspectProvider.Value * pos;
								pos++;

								continue;
							}
						}
					}
					// Failing that, it leaves C for A when another character follows; only the
					// current character's membership in A is tested here.
					if ((startPos + 1) < originalData.Length)
					{
						if (aBarcode.AllowedSymbols.IndexOf(originalData[startPos]) != -1)
						{
							if (aBarcode.AllowedSymbols.IndexOf(originalData[startPos]) != -1)
							{
								result = "A";

								builder.Append(codeASymbol);
								symbolBars[codeASymbol] = cBarCode.SymbolBars[codeASymbol];

								aspectProvider = cBarCode.SymbolBars[codeASymbol];
								checkSum += aspectProvider.Value * pos;
								pos++;

								continue;
							}
						}
					}

					// Last-character case. A lone trailing digit, such as the 5 in "12345" after
					// the pairs 12 and 34, leaves C here and is emitted by the next pass in the
					// new set.
					if (bBarCode.AllowedSymbols.IndexOf(originalData[startPos]) != -1)
					{
						result = "B";

						builder.Append(PdfCode128ABarcode.codeBSymbol);
						symbolBars[PdfCode128ABarcode.codeBSymbol] = cBarCode.SymbolBars[PdfCode128ABarcode.codeBSymbol];

						aspectProvider = cBarCode.SymbolBars[PdfCode128ABarcode.codeBSymbol];
						checkSum += aspectProvider.Value * pos;
						pos++;
					}
					else
					{
						result = "A";

						builder.Append(codeASymbol);
						symbolBars[codeASymbol] = cBarCode.SymbolBars[codeASymbol];

						aspectProvider = cBarCode.SymbolBars[codeASymbol];
						checkSum += aspectProvider.Value * pos;
						pos++;
					}
				}
			}

			// The check key's bars always come from the A table, whatever set the walk ended in.
			// For example, a sum of 310 gives 310 % 103 = 1.
			checkSum %= 103;
			char desiredNodeIndex = aBarcode.GetSymbolByValue(checkSum);
			// If the value's own code is already a data key, the check key moves up by 256 and
			// checkSumOffset records the shift; for example, 1 becomes 257, giving an offset of
			// 256.
			char desiredNode1 = GetUniqueSymbol((char)checkSum);
			checkSumOffset = desiredNode1 - checkSum;
			symbolBars[desiredNode1] = aBarcode.SymbolBars[desiredNodeIndex];

			// The stop entry is copied from the A table after every data and check key has been
			// assigned.
			stopSymbol = aBarcode.StopSymbol;
			symbolBars[aBarcode.StopSymbol] = aBarcode.SymbolBars[aBarcode.StopSymbol];

			return builder.ToString();
		}

		/// <summary>
		/// Returns the first of symbol, symbol + 256, symbol + 512 and so on that is not yet a key.
		/// For example, 'A' (65) becomes 321 when 'A' is taken.
		/// </summary>
		private char GetUniqueSymbol(char symbol)
		{
			while (symbolBars.ContainsKey(symbol))
			{
				symbol += (char)256;
			}
			return symbol;
		}
	}
}
