/*
 * Encodes digit data as a Code 128 set C barcode, where each pair of digits becomes one symbol.
 * Initialize fills the inherited currentOptions table with one entry per pair value 0–99, plus
 * entries for FNC1, the code-switch symbols, start and stop. GetDataToEncode turns the data into
 * one char per digit pair, passing each char 240 through alone and padding every odd-length digit
 * run with a leading "0". GetCheckSumSymbols runs the same split over GetDataForChecksum and
 * computes a weighted sum modulo 103 from the table's ListPage values, so both methods must split
 * data identically for the check symbol to agree with the encoded symbols.
 */
using System.Collections.Generic;
using System.Text;
using MivaFen.Mono;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents Code128C barcode.
	/// </summary>
	public class PdfCode128CBarcode : PdfCode128Barcode
	{
		/// <summary>
		/// Keys for the Code A and Code B entries added at the end of Initialize; they sit above
		/// every pair value 0–99, so no digit pair can collide with them.
		/// </summary>
		internal const char colorCount = (char)250;
		internal const char nodeAvailable = (char)251;

		/// <summary>
		/// Initializes a new instance of the PdfCode128CBarcode class.
		/// </summary>
		public PdfCode128CBarcode() : base() { }

		/// <summary>
		/// Initializes a new instance of the PdfCode128CBarcode class.
		/// </summary>
		/// <param name="data">Barcode data.</param>
		public PdfCode128CBarcode(string data) : base(data) { }

		#region Overrides

		/// <summary>
		/// Calls base.Initialize before its own assignments, so that anything the base sets for
		/// startSymbol, allowedSymbols or currentOptions is replaced by the values below rather
		/// than the reverse.
		/// </summary>
		protected override void Initialize()
		{
			base.Initialize();
			// Each table entry below is keyed by the char whose code equals the pair value, so the
			// chars GetDataToEncode produces (for example "07" becomes (char)7) look up directly;
			// the second constructor argument repeats that value and the byte array holds the bar
			// pattern.
			startSymbol = (char)254; this.allowedSymbols = "0123456789 " + (char)205;


			//bar values
			currentOptions['\x0'] = new EditorSettings(
                (char)0, 0, new byte[] { 2, 1, 2, 2, 2, 2 });
			currentOptions['\x1'] = new EditorSettings(
                (char)1, 1, new byte[] { 2, 2, 2, 1, 2, 2 });
			currentOptions['\x2'] = new EditorSettings(
                (char)2, 2, new byte[] { 2, 2, 2, 2, 2, 1 });
			currentOptions['\x3'] = new EditorSettings(
                (char)3, 3, new byte[] { 1, 2, 1, 2, 2, 3 });
			currentOptions['\x4'] = new EditorSettings(
                (char)4, 4, new byte[] { 1, 2, 1, 3, 2, 2 });
			currentOptions['\x5'] = new EditorSettings(
                (char)5, 5, new byte[] { 1, 3, 1, 2, 2, 2 });
			currentOptions['\x6'] = new EditorSettings(
                (char)6, 6, new byte[] { 1, 2, 2, 2, 1, 3 });
			currentOptions['\x7'] = new EditorSettings(
                (char)7, 7, new byte[] { 1, 2, 2, 3, 1, 2 });
			currentOptions['\x8'] = new EditorSettings(
                (char)8, 8, new byte[] { 1, 3, 2, 2, 1, 2 });
			currentOptions['\x9'] = new EditorSettings(
                (char)9, 9, new byte[] { 2, 2, 1, 2, 1, 3 });
			currentOptions['\xA'] = new EditorSettings(
                (char)10, 10, new byte[] { 2, 2, 1, 3, 1, 2 });
			currentOptions['\xB'] = new EditorSettings(
                (char)11, 11, new byte[] { 2, 3, 1, 2, 1, 2 });
			currentOptions['\xC'] = new EditorSettings(
                (char)12, 12, new byte[] { 1, 1, 2, 2, 3, 2 });
			currentOptions['\xD'] = new EditorSettings(
                (char)13, 13, new byte[] { 1, 2, 2, 1, 3, 2 });
			currentOptions['\xE'] = new EditorSettings(
                (char)14, 14, new byte[] { 1, 2, 2, 2, 3, 1 });
			currentOptions['\xF'] = new EditorSettings(
                (char)15, 15, new byte[] { 1, 1, 3, 2, 2, 2 });
			currentOptions['\x10'] = new EditorSettings(
                (char)16, 16, new byte[] { 1, 2, 3, 1, 2, 2 });
			currentOptions['\x11'] = new EditorSettings(
                (char)17, 17, new byte[] { 1, 2, 3, 2, 2, 1 });
			currentOptions['\x12'] = new EditorSettings(
                (char)18, 18, new byte[] { 2, 2, 3, 2, 1, 1 });
			currentOptions['\x13'] = new EditorSettings(
                (char)19, 19, new byte[] { 2, 2, 1, 1, 3, 2 });
			currentOptions['\x14'] = new EditorSettings(
                (char)20, 20, new byte[] { 2, 2, 1, 2, 3, 1 });
			currentOptions['\x15'] = new EditorSettings(
                (char)21, 21, new byte[] { 2, 1, 3, 2, 1, 2 });
			currentOptions['\x16'] = new EditorSettings(
                (char)22, 22, new byte[] { 2, 2, 3, 1, 1, 2 });
			currentOptions['\x17'] = new EditorSettings(
                (char)23, 23, new byte[] { 3, 1, 2, 1, 3, 1 });
			currentOptions['\x18'] = new EditorSettings(
                (char)24, 24, new byte[] { 3, 1, 1, 2, 2, 2 });
			currentOptions['\x19'] = new EditorSettings(
                (char)25, 25, new byte[] { 3, 2, 1, 1, 2, 2 });
			currentOptions['\x1A'] = new EditorSettings(
                (char)26, 26, new byte[] { 3, 2, 1, 2, 2, 1 });
			currentOptions['\x1B'] = new EditorSettings(
                (char)27, 27, new byte[] { 3, 1, 2, 2, 1, 2 });
			currentOptions['\x1C'] = new EditorSettings(
                (char)28, 28, new byte[] { 3, 2, 2, 1, 1, 2 });
			currentOptions['\x1D'] = new EditorSettings(
                (char)29, 29, new byte[] { 3, 2, 2, 2, 1, 1 });
			currentOptions['\x1E'] = new EditorSettings(
                (char)30, 30, new byte[] { 2, 1, 2, 1, 2, 3 });
			currentOptions['\x1F'] = new EditorSettings(
                (char)31, 31, new byte[] { 2, 1, 2, 3, 2, 1 });
			currentOptions['\x20'] = new EditorSettings(
                (char)32, 32, new byte[] { 2, 3, 2, 1, 2, 1 });
			currentOptions['\x21'] = new EditorSettings(
                (char)33, 33, new byte[] { 1, 1, 1, 3, 2, 3 });
			currentOptions['\x22'] = new EditorSettings(
                (char)34, 34, new byte[] { 1, 3, 1, 1, 2, 3 });
			currentOptions['\x23'] = new EditorSettings(
                (char)35, 35, new byte[] { 1, 3, 1, 3, 2, 1 });
			currentOptions['\x24'] = new EditorSettings(
                (char)36, 36, new byte[] { 1, 1, 2, 3, 1, 3 });
			currentOptions['\x25'] = new EditorSettings(
                (char)37, 37, new byte[] { 1, 3, 2, 1, 1, 3 });
			currentOptions['\x26'] = new EditorSettings(
                (char)38, 38, new byte[] { 1, 3, 2, 3, 1, 1 });
			currentOptions['\x27'] = new EditorSettings(
                (char)39, 39, new byte[] { 2, 1, 1, 3, 1, 3 });
			currentOptions['\x28'] = new EditorSettings(
                (char)40, 40, new byte[] { 2, 3, 1, 1, 1, 3 });
			currentOptions['\x29'] = new EditorSettings(
                (char)41, 41, new byte[] { 2, 3, 1, 3, 1, 1 });
			currentOptions['\x2A'] = new EditorSettings(
                (char)42, 42, new byte[] { 1, 1, 2, 1, 3, 3 });
			currentOptions['\x2B'] = new EditorSettings(
                (char)43, 43, new byte[] { 1, 1, 2, 3, 3, 1 });
			currentOptions['\x2C'] = new EditorSettings(
                (char)44, 44, new byte[] { 1, 3, 2, 1, 3, 1 });
			currentOptions['\x2D'] = new EditorSettings(
                (char)45, 45, new byte[] { 1, 1, 3, 1, 2, 3 });
			currentOptions['\x2E'] = new EditorSettings(
                (char)46, 46, new byte[] { 1, 1, 3, 3, 2, 1 });
			currentOptions['\x2F'] = new EditorSettings(
                (char)47, 47, new byte[] { 1, 3, 3, 1, 2, 1 });
			currentOptions['\x30'] = new EditorSettings(
                (char)48, 48, new byte[] { 3, 1, 3, 1, 2, 1 });
			currentOptions['\x31'] = new EditorSettings(
                (char)49, 49, new byte[] { 2, 1, 1, 3, 3, 1 });
			currentOptions['\x32'] = new EditorSettings(
                (char)50, 50, new byte[] { 2, 3, 1, 1, 3, 1 });
			currentOptions['\x33'] = new EditorSettings(
                (char)51, 51, new byte[] { 2, 1, 3, 1, 1, 3 });
			currentOptions['\x34'] = new EditorSettings(
                (char)52, 52, new byte[] { 2, 1, 3, 3, 1, 1 });
			currentOptions['\x35'] = new EditorSettings(
                (char)53, 53, new byte[] { 2, 1, 3, 1, 3, 1 });
			currentOptions['\x36'] = new EditorSettings(
                (char)54, 54, new byte[] { 3, 1, 1, 1, 2, 3 });
			currentOptions['\x37'] = new EditorSettings(
                (char)55, 55, new byte[] { 3, 1, 1, 3, 2, 1 });
			currentOptions['\x38'] = new EditorSettings(
                (char)56, 56, new byte[] { 3, 3, 1, 1, 2, 1 });
			currentOptions['\x39'] = new EditorSettings(
                (char)57, 57, new byte[] { 3, 1, 2, 1, 1, 3 });
			currentOptions['\x3A'] = new EditorSettings(
                (char)58, 58, new byte[] { 3, 1, 2, 3, 1, 1 });
			currentOptions['\x3B'] = new EditorSettings(
                (char)59, 59, new byte[] { 3, 3, 2, 1, 1, 1 });
			currentOptions['\x3C'] = new EditorSettings(
                (char)60, 60, new byte[] { 3, 1, 4, 1, 1, 1 });
			currentOptions['\x3D'] = new EditorSettings(
                (char)61, 61, new byte[] { 2, 2, 1, 4, 1, 1 });
			currentOptions['\x3E'] = new EditorSettings(
                (char)62, 62, new byte[] { 4, 3, 1, 1, 1, 1 });
			currentOptions['\x3F'] = new EditorSettings(
                (char)63, 63, new byte[] { 1, 1, 1, 2, 2, 4 });
			currentOptions['\x40'] = new EditorSettings(
                (char)64, 64, new byte[] { 1, 1, 1, 4, 2, 2 });
			currentOptions['\x41'] = new EditorSettings(
                (char)65, 65, new byte[] { 1, 2, 1, 1, 2, 4 });
			currentOptions['\x42'] = new EditorSettings(
                (char)66, 66, new byte[] { 1, 2, 1, 4, 2, 1 });
			currentOptions['\x43'] = new EditorSettings(
                (char)67, 67, new byte[] { 1, 4, 1, 1, 2, 2 });
			currentOptions['\x44'] = new EditorSettings(
                (char)68, 68, new byte[] { 1, 4, 1, 2, 2, 1 });
			currentOptions['\x45'] = new EditorSettings(
                (char)69, 69, new byte[] { 1, 1, 2, 2, 1, 4 });
			currentOptions['\x46'] = new EditorSettings(
                (char)70, 70, new byte[] { 1, 1, 2, 4, 1, 2 });
			currentOptions['\x47'] = new EditorSettings(
                (char)71, 71, new byte[] { 1, 2, 2, 1, 1, 4 });
			currentOptions['\x48'] = new EditorSettings(
                (char)72, 72, new byte[] { 1, 2, 2, 4, 1, 1 });
			currentOptions['\x49'] = new EditorSettings(
                (char)73, 73, new byte[] { 1, 4, 2, 1, 1, 2 });
			currentOptions['\x4A'] = new EditorSettings(
                (char)74, 74, new byte[] { 1, 4, 2, 2, 1, 1 });
			currentOptions['\x4B'] = new EditorSettings(
                (char)75, 75, new byte[] { 2, 4, 1, 2, 1, 1 });
			currentOptions['\x4C'] = new EditorSettings(
                (char)76, 76, new byte[] { 2, 2, 1, 1, 1, 4 });
			currentOptions['\x4D'] = new EditorSettings(
                (char)77, 77, new byte[] { 4, 1, 3, 1, 1, 1 });
			currentOptions['\x4E'] = new EditorSettings(
                (char)78, 78, new byte[] { 2, 4, 1, 1, 1, 2 });
			currentOptions['\x4F'] = new EditorSettings(
                (char)79, 79, new byte[] { 1, 3, 4, 1, 1, 1 });
			currentOptions['\x50'] = new EditorSettings(
                (char)80, 80, new byte[] { 1, 1, 1, 2, 4, 2 });
			currentOptions['\x51'] = new EditorSettings(
                (char)81, 81, new byte[] { 1, 2, 1, 1, 4, 2 });
			currentOptions['\x52'] = new EditorSettings(
                (char)82, 82, new byte[] { 1, 2, 1, 2, 4, 1 });
			currentOptions['\x53'] = new EditorSettings(
                (char)83, 83, new byte[] { 1, 1, 4, 2, 1, 2 });
			currentOptions['\x54'] = new EditorSettings(
                (char)84, 84, new byte[] { 1, 2, 4, 1, 1, 2 });
			currentOptions['\x55'] = new EditorSettings(
                (char)85, 85, new byte[] { 1, 2, 4, 2, 1, 1 });
			currentOptions['\x56'] = new EditorSettings(
                (char)86, 86, new byte[] { 4, 1, 1, 2, 1, 2 });
			currentOptions['\x57'] = new EditorSettings(
                (char)87, 87, new byte[] { 4, 2, 1, 1, 1, 2 });
			currentOptions['\x58'] = new EditorSettings(
                (char)88, 88, new byte[] { 4, 2, 1, 2, 1, 1 });
			currentOptions['\x59'] = new EditorSettings(
                (char)89, 89, new byte[] { 2, 1, 2, 1, 4, 1 });
			currentOptions['\x5A'] = new EditorSettings(
                (char)90, 90, new byte[] { 2, 1, 4, 1, 2, 1 });
			currentOptions['\x5B'] = new EditorSettings(
                (char)91, 91, new byte[] { 4, 1, 2, 1, 2, 1 });
			currentOptions['\x5C'] = new EditorSettings(
                (char)92, 92, new byte[] { 1, 1, 1, 1, 4, 3 });
			currentOptions['\x5D'] = new EditorSettings(
                (char)93, 93, new byte[] { 1, 1, 1, 3, 4, 1 });
			currentOptions['\x5E'] = new EditorSettings(
                (char)94, 94, new byte[] { 1, 3, 1, 1, 4, 1 });
			currentOptions['\x5F'] = new EditorSettings(
                (char)95, 95, new byte[] { 1, 1, 4, 1, 1, 3 });
			currentOptions['\x60'] = new EditorSettings(
                (char)96, 96, new byte[] { 1, 1, 4, 3, 1, 1 });
			currentOptions['\x61'] = new EditorSettings(
                (char)97, 97, new byte[] { 4, 1, 1, 1, 1, 3 });
			currentOptions['\x62'] = new EditorSettings(
                (char)98, 98, new byte[] { 4, 1, 1, 3, 1, 1 });
			currentOptions['\x63'] = new EditorSettings(
                (char)99, 99, new byte[] { 1, 1, 3, 1, 4, 1 });
			// Char 240 is the FNC1 marker that both GetDataToEncode and GetCheckSumSymbols split
			// on; it is keyed outside the 0–99 range, so it never collides with a digit pair.
			currentOptions[(char)240] = new EditorSettings((char)240, 102, new byte[] { 4, 1, 1, 1, 3, 1 });	// FNC1
			currentOptions[colorCount] = new EditorSettings(colorCount, 101, new byte[] { 3, 1, 1, 1, 4, 1 });	// Code A
			currentOptions[nodeAvailable] = new EditorSettings(nodeAvailable, 100, new byte[] { 1, 1, 4, 1, 3, 1 });	// Code B
			// startSymbol was set to 254 above, so this is the start entry whose ListPage seeds
			// the sum in GetCheckSumSymbols.
			currentOptions[(char)startSymbol] = new EditorSettings((char)startSymbol, 105, new byte[] { 2, 1, 1, 2, 3, 2 }); // START (Start C)
			// The stop entry has seven elements rather than six; GetCheckSumSymbols looks up only
			// pair values and char 240, so this entry's -1 value never enters the sum.
			currentOptions[(char)255] = new EditorSettings((char)255, -1, new byte[] {2, 3, 3, 1, 1,1,2}); // STOP (Standard + Termination Bar)
		}

		/// <summary>
		/// Returns null when checksums are off; otherwise returns a single check symbol computed as
		/// the start value plus each symbol's value times its 1-based position, modulo 103.
		/// </summary>
		protected internal override char[] GetCheckSumSymbols()
		{
			if (enableCheckSum)
			{
				// The sum starts from the start symbol's ListPage, taken once; the data symbols
				// that follow are weighted from 1 upwards by multi.
				EditorSettings editor = currentOptions[(char)startSymbol];
				int sum = editor.ListPage;

				// Reads the data through the virtual GetDataForChecksum, so a subclass can change
				// what is checksummed without touching this split logic.
				string tempData = GetDataForChecksum();

				// Collects the position of every FNC1 char (240) in order; searching again from
				// indexCc + 1 moves past each match, so the loop ends once no more are found.
				List<int> indexes = new List<int>();
				int indexCc = tempData.IndexOf((char)240);
				while (indexCc != -1)
				{
					indexes.Add(indexCc);
					indexCc = tempData.IndexOf((char)240, indexCc + 1);
				}
				string[] tempCollection = null;

				// Without FNC1, the whole data is one digit run.
				if (indexes.Count == 0)
				{
					tempCollection = new string[] { tempData };
				}
				else
				{

					// Sentinel start index -1 lets the first run be cut the same way as the others.
					indexes.Insert(0, -1);
					// The end sentinel at Length lets the run after the last marker be cut like
					// the others. Example: "12" + (char)240 + "345" gives indexes -1, 2, 6, which
					// cut into "12", a marker and "345".
					indexes.Add(tempData.Length);

					List<string> list = new List<string>();
					for (int i = 1; i < indexes.Count; i++)
					{
						// The gap between two marker positions minus one is the length of the run
						// between them; adjacent markers give a gap of 1 and an empty run, which
						// the check below drops.
						int count = indexes[i] - indexes[i - 1];
						if (count > 0)
						{
							count--;
						}

						string tempPart = tempData.Substring(indexes[i - 1] + 1, count);

						if (tempPart != "")
						{
							list.Add(tempPart);
						}

						// A marker entry follows every run except the last, putting each FNC1 back
						// in its original place between runs.
						if (i < indexes.Count - 1)
						{
							list.Add((char)240 + "");
						}
					}
					tempCollection = list.ToArray();
				}

				// Pads each odd-length digit run with a leading "0" so it splits into whole pairs,
				// e.g. "345" becomes "0345" and yields pairs 03 and 45; single-char FNC1 entries
				// are skipped so they stay one symbol.
				for (int i = 0; i < tempCollection.Length; i++)
				{
					if (tempCollection[i].Length % 2 == 1)
					{
						if (tempCollection[i] != (char)240 + "")
							tempCollection[i] = "0" + tempCollection[i];
					}
				}

				// multi is the position weight: it starts at 1 and rises by one for every FNC1 and
				// every digit pair, in the same order GetDataToEncode emits symbols.
				int multi = 1;
				for (int i = 0; i < tempCollection.Length; i++)
				{

					tempData = tempCollection[i];
					if (tempData == (char)240 + "")
					{
						editor = currentOptions[(char)240];
						sum += editor.ListPage * multi;
						multi++;
					}
					else
					{
						// Each two-digit slice is parsed to a number and looked up by the char of
						// that number; for "1234" with no FNC1 before it, pairs 12 and 34 get
						// weights 1 and 2.
						for (int ii = 0; ii < tempData.Length; ii += 2)
						{
							int oid = int.Parse(tempData.Substring(ii, 2));
							editor = (EditorSettings)currentOptions[(char)oid];
							// A pair with no table entry adds nothing, but multi still advances,
							// so later positions keep their weights.
							if (editor != null) sum += editor.ListPage * multi;
							multi++;
						}
					}
				}
				// Reduces the sum modulo 103, giving a value 0–102 that GetSymbolByValue maps back
				// to a symbol char.
				sum = sum % 103;
				char checkSumSymbol = (char)GetSymbolByValue(sum);
				return new char[] { checkSumSymbol };
			}
			// No check symbol when checksums are disabled.
			return null;
		}

		/// <summary>
		/// Supplies the string that GetCheckSumSymbols checksums; by default this is the raw digit
		/// data, before pairs are packed into chars.
		/// </summary>
		protected internal virtual string GetDataForChecksum()
		{
			return data;
		}
		#endregion

		/// <summary>
		/// Packs the digit data into the chars looked up in currentOptions: each two-digit pair
		/// becomes the char whose code is that number, and each char 240 stays as it is. Example:
		/// "123" + (char)240 + "45" becomes chars 1, 23, 240, 45 after "123" is padded to "0123".
		/// </summary>
		protected override string GetDataToEncode(string originalData)
		{
			StringBuilder str = new StringBuilder();
			string tempData = originalData;

			List<int> indexes = new List<int>();
			int indexCc = tempData.IndexOf((char)240);
			while (indexCc != -1)
			{
				indexes.Add(indexCc);
				indexCc = tempData.IndexOf((char)240, indexCc + 1); 
			}
			string[] tempCollection = null;

			// The split, marker reinsertion and padding below mirror GetCheckSumSymbols step for
			// step; changing one without the other makes the checksum weights disagree with the
			// encoded symbols.
			if (indexes.Count == 0)
			{
				tempCollection = new string[] { tempData };
			}
			else
			{

				// Same sentinels as in GetCheckSumSymbols: -1 before the first marker and the data
				// length after the last.
				indexes.Insert(0, -1);
				indexes.Add(tempData.Length);

				List<string> list = new List<string>();
				for (int i = 1; i < indexes.Count; i++)
				{
					int count = indexes[i] - indexes[i - 1];
					if (count > 0)
					{
						count--;
					}

					string tempPart = tempData.Substring(indexes[i - 1] + 1, count);

					// Empty runs from adjacent markers, or from a marker at either end, are
					// dropped, so two chars 240 in a row yield just two marker entries.
					if (tempPart != "")
					{
						list.Add(tempPart);
					}

					if (i < indexes.Count - 1)
					{
						list.Add((char)240 + "");
					}
				}
				tempCollection = list.ToArray();
			}

			// Odd runs get a leading "0" so that the pair loop below never reads past the end of a
			// run.
			for (int i = 0; i < tempCollection.Length; i++)
			{
				if (tempCollection[i].Length % 2 == 1)
				{
					if (tempCollection[i] != (char)240 + "")
						tempCollection[i] = "0" + tempCollection[i];
				}
			}

			for (int i = 0; i < tempCollection.Length; i++)
			{

				tempData = tempCollection[i];
				if (tempData == (char)240 + "")
				{
					str.Append((char)240);
				}
				else
				{
					// int.Parse on each two-char slice gives the pair's number and the cast stores
					// it as one char, so the result has half as many chars as there are digits,
					// plus one per FNC1.
					for (int ii = 0; ii < tempData.Length; ii += 2)
					{
						int oid = int.Parse(tempData.Substring(ii, 2));
						str.Append((char)oid);
					}
				}
			}

			return str.ToString();
		}

}
}
