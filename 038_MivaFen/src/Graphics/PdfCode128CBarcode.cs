using System.Collections.Generic;
using System.Text;
using MivaFen.Xamarin.Mac;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Overrides the base setup, checksum and data conversion, and uses the inherited fields
	/// windowCache, startSymbol, allowedSymbols, data and enableCheckSum.
	/// </summary>
	public class PdfCode128CBarcode : PdfCode128Barcode
	{
		/// <summary>
		/// Table key for the entry with value 101; its code point is outside 0 to 99, so a
		/// converted digit pair can never produce it.
		/// </summary>
		internal const char codeASymbol = '\u00fa';

		/// <summary>
		/// Table key for the entry with value 100, likewise outside the 0 to 99 range of converted
		/// pairs.
		/// </summary>
		internal const char codeBSymbol = '\u00fb';

		public PdfCode128CBarcode()
		{
		}

		public PdfCode128CBarcode(string data)
			: base(data)
		{
		}

		protected override void Initialize()
		{
			// Runs first so the assignments below take precedence over whatever the base set for
			// these fields and table keys.
			base.Initialize();
			startSymbol = '\u00fe';
			allowedSymbols = FileCollection.DetachQueue(30203);
			// Characters \0 through 'c' use their own code point as their value, 0 to 99, so the
			// pair "42" converted by GetDataToEncode to (char)42 finds the entry with value 42.
			GroupStream value = new GroupStream('\0', 0, new byte[6] { 2, 1, 2, 2, 2, 2 });
			windowCache['\0'] = value;
			GroupStream value2 = new GroupStream('\u0001', 1, new byte[6] { 2, 2, 2, 1, 2, 2 });
			windowCache['\u0001'] = value2;
			GroupStream value3 = new GroupStream('\u0002', 2, new byte[6] { 2, 2, 2, 2, 2, 1 });
			windowCache['\u0002'] = value3;
			GroupStream value4 = new GroupStream('\u0003', 3, new byte[6] { 1, 2, 1, 2, 2, 3 });
			windowCache['\u0003'] = value4;
			GroupStream value5 = new GroupStream('\u0004', 4, new byte[6] { 1, 2, 1, 3, 2, 2 });
			windowCache['\u0004'] = value5;
			GroupStream value6 = new GroupStream('\u0005', 5, new byte[6] { 1, 3, 1, 2, 2, 2 });
			windowCache['\u0005'] = value6;
			GroupStream value7 = new GroupStream('\u0006', 6, new byte[6] { 1, 2, 2, 2, 1, 3 });
			windowCache['\u0006'] = value7;
			GroupStream value8 = new GroupStream('\a', 7, new byte[6] { 1, 2, 2, 3, 1, 2 });
			windowCache['\a'] = value8;
			GroupStream value9 = new GroupStream('\b', 8, new byte[6] { 1, 3, 2, 2, 1, 2 });
			windowCache['\b'] = value9;
			GroupStream value10 = new GroupStream('\t', 9, new byte[6] { 2, 2, 1, 2, 1, 3 });
			windowCache['\t'] = value10;
			GroupStream value11 = new GroupStream('\n', 10, new byte[6] { 2, 2, 1, 3, 1, 2 });
			windowCache['\n'] = value11;
			GroupStream value12 = new GroupStream('\v', 11, new byte[6] { 2, 3, 1, 2, 1, 2 });
			windowCache['\v'] = value12;
			GroupStream value13 = new GroupStream('\f', 12, new byte[6] { 1, 1, 2, 2, 3, 2 });
			windowCache['\f'] = value13;
			GroupStream value14 = new GroupStream('\r', 13, new byte[6] { 1, 2, 2, 1, 3, 2 });
			windowCache['\r'] = value14;
			GroupStream value15 = new GroupStream('\u000e', 14, new byte[6] { 1, 2, 2, 2, 3, 1 });
			windowCache['\u000e'] = value15;
			GroupStream value16 = new GroupStream('\u000f', 15, new byte[6] { 1, 1, 3, 2, 2, 2 });
			windowCache['\u000f'] = value16;
			GroupStream value17 = new GroupStream('\u0010', 16, new byte[6] { 1, 2, 3, 1, 2, 2 });
			windowCache['\u0010'] = value17;
			GroupStream value18 = new GroupStream('\u0011', 17, new byte[6] { 1, 2, 3, 2, 2, 1 });
			windowCache['\u0011'] = value18;
			GroupStream value19 = new GroupStream('\u0012', 18, new byte[6] { 2, 2, 3, 2, 1, 1 });
			windowCache['\u0012'] = value19;
			GroupStream value20 = new GroupStream('\u0013', 19, new byte[6] { 2, 2, 1, 1, 3, 2 });
			windowCache['\u0013'] = value20;
			GroupStream value21 = new GroupStream('\u0014', 20, new byte[6] { 2, 2, 1, 2, 3, 1 });
			windowCache['\u0014'] = value21;
			GroupStream value22 = new GroupStream('\u0015', 21, new byte[6] { 2, 1, 3, 2, 1, 2 });
			windowCache['\u0015'] = value22;
			GroupStream value23 = new GroupStream('\u0016', 22, new byte[6] { 2, 2, 3, 1, 1, 2 });
			windowCache['\u0016'] = value23;
			GroupStream value24 = new GroupStream('\u0017', 23, new byte[6] { 3, 1, 2, 1, 3, 1 });
			windowCache['\u0017'] = value24;
			GroupStream value25 = new GroupStream('\u0018', 24, new byte[6] { 3, 1, 1, 2, 2, 2 });
			windowCache['\u0018'] = value25;
			GroupStream value26 = new GroupStream('\u0019', 25, new byte[6] { 3, 2, 1, 1, 2, 2 });
			windowCache['\u0019'] = value26;
			GroupStream value27 = new GroupStream('\u001a', 26, new byte[6] { 3, 2, 1, 2, 2, 1 });
			windowCache['\u001a'] = value27;
			GroupStream value28 = new GroupStream('\u001b', 27, new byte[6] { 3, 1, 2, 2, 1, 2 });
			windowCache['\u001b'] = value28;
			GroupStream value29 = new GroupStream('\u001c', 28, new byte[6] { 3, 2, 2, 1, 1, 2 });
			windowCache['\u001c'] = value29;
			GroupStream value30 = new GroupStream('\u001d', 29, new byte[6] { 3, 2, 2, 2, 1, 1 });
			windowCache['\u001d'] = value30;
			GroupStream value31 = new GroupStream('\u001e', 30, new byte[6] { 2, 1, 2, 1, 2, 3 });
			windowCache['\u001e'] = value31;
			GroupStream value32 = new GroupStream('\u001f', 31, new byte[6] { 2, 1, 2, 3, 2, 1 });
			windowCache['\u001f'] = value32;
			GroupStream value33 = new GroupStream(' ', 32, new byte[6] { 2, 3, 2, 1, 2, 1 });
			windowCache[' '] = value33;
			GroupStream value34 = new GroupStream('!', 33, new byte[6] { 1, 1, 1, 3, 2, 3 });
			windowCache['!'] = value34;
			GroupStream value35 = new GroupStream('"', 34, new byte[6] { 1, 3, 1, 1, 2, 3 });
			windowCache['"'] = value35;
			GroupStream value36 = new GroupStream('#', 35, new byte[6] { 1, 3, 1, 3, 2, 1 });
			windowCache['#'] = value36;
			GroupStream value37 = new GroupStream('$', 36, new byte[6] { 1, 1, 2, 3, 1, 3 });
			windowCache['$'] = value37;
			GroupStream value38 = new GroupStream('%', 37, new byte[6] { 1, 3, 2, 1, 1, 3 });
			windowCache['%'] = value38;
			GroupStream value39 = new GroupStream('&', 38, new byte[6] { 1, 3, 2, 3, 1, 1 });
			windowCache['&'] = value39;
			GroupStream value40 = new GroupStream('\'', 39, new byte[6] { 2, 1, 1, 3, 1, 3 });
			windowCache['\''] = value40;
			GroupStream value41 = new GroupStream('(', 40, new byte[6] { 2, 3, 1, 1, 1, 3 });
			windowCache['('] = value41;
			GroupStream value42 = new GroupStream(')', 41, new byte[6] { 2, 3, 1, 3, 1, 1 });
			windowCache[')'] = value42;
			GroupStream value43 = new GroupStream('*', 42, new byte[6] { 1, 1, 2, 1, 3, 3 });
			windowCache['*'] = value43;
			GroupStream value44 = new GroupStream('+', 43, new byte[6] { 1, 1, 2, 3, 3, 1 });
			windowCache['+'] = value44;
			GroupStream value45 = new GroupStream(',', 44, new byte[6] { 1, 3, 2, 1, 3, 1 });
			windowCache[','] = value45;
			GroupStream value46 = new GroupStream('-', 45, new byte[6] { 1, 1, 3, 1, 2, 3 });
			windowCache['-'] = value46;
			GroupStream value47 = new GroupStream('.', 46, new byte[6] { 1, 1, 3, 3, 2, 1 });
			windowCache['.'] = value47;
			GroupStream value48 = new GroupStream('/', 47, new byte[6] { 1, 3, 3, 1, 2, 1 });
			windowCache['/'] = value48;
			GroupStream value49 = new GroupStream('0', 48, new byte[6] { 3, 1, 3, 1, 2, 1 });
			windowCache['0'] = value49;
			GroupStream value50 = new GroupStream('1', 49, new byte[6] { 2, 1, 1, 3, 3, 1 });
			windowCache['1'] = value50;
			GroupStream value51 = new GroupStream('2', 50, new byte[6] { 2, 3, 1, 1, 3, 1 });
			windowCache['2'] = value51;
			GroupStream value52 = new GroupStream('3', 51, new byte[6] { 2, 1, 3, 1, 1, 3 });
			windowCache['3'] = value52;
			GroupStream value53 = new GroupStream('4', 52, new byte[6] { 2, 1, 3, 3, 1, 1 });
			windowCache['4'] = value53;
			GroupStream value54 = new GroupStream('5', 53, new byte[6] { 2, 1, 3, 1, 3, 1 });
			windowCache['5'] = value54;
			GroupStream value55 = new GroupStream('6', 54, new byte[6] { 3, 1, 1, 1, 2, 3 });
			windowCache['6'] = value55;
			GroupStream value56 = new GroupStream('7', 55, new byte[6] { 3, 1, 1, 3, 2, 1 });
			windowCache['7'] = value56;
			GroupStream value57 = new GroupStream('8', 56, new byte[6] { 3, 3, 1, 1, 2, 1 });
			windowCache['8'] = value57;
			GroupStream value58 = new GroupStream('9', 57, new byte[6] { 3, 1, 2, 1, 1, 3 });
			windowCache['9'] = value58;
			GroupStream value59 = new GroupStream(':', 58, new byte[6] { 3, 1, 2, 3, 1, 1 });
			windowCache[':'] = value59;
			GroupStream value60 = new GroupStream(';', 59, new byte[6] { 3, 3, 2, 1, 1, 1 });
			windowCache[';'] = value60;
			GroupStream value61 = new GroupStream('<', 60, new byte[6] { 3, 1, 4, 1, 1, 1 });
			windowCache['<'] = value61;
			GroupStream value62 = new GroupStream('=', 61, new byte[6] { 2, 2, 1, 4, 1, 1 });
			windowCache['='] = value62;
			GroupStream value63 = new GroupStream('>', 62, new byte[6] { 4, 3, 1, 1, 1, 1 });
			windowCache['>'] = value63;
			GroupStream value64 = new GroupStream('?', 63, new byte[6] { 1, 1, 1, 2, 2, 4 });
			windowCache['?'] = value64;
			GroupStream value65 = new GroupStream('@', 64, new byte[6] { 1, 1, 1, 4, 2, 2 });
			windowCache['@'] = value65;
			GroupStream value66 = new GroupStream('A', 65, new byte[6] { 1, 2, 1, 1, 2, 4 });
			windowCache['A'] = value66;
			GroupStream value67 = new GroupStream('B', 66, new byte[6] { 1, 2, 1, 4, 2, 1 });
			windowCache['B'] = value67;
			GroupStream value68 = new GroupStream('C', 67, new byte[6] { 1, 4, 1, 1, 2, 2 });
			windowCache['C'] = value68;
			GroupStream value69 = new GroupStream('D', 68, new byte[6] { 1, 4, 1, 2, 2, 1 });
			windowCache['D'] = value69;
			GroupStream value70 = new GroupStream('E', 69, new byte[6] { 1, 1, 2, 2, 1, 4 });
			windowCache['E'] = value70;
			GroupStream value71 = new GroupStream('F', 70, new byte[6] { 1, 1, 2, 4, 1, 2 });
			windowCache['F'] = value71;
			GroupStream value72 = new GroupStream('G', 71, new byte[6] { 1, 2, 2, 1, 1, 4 });
			windowCache['G'] = value72;
			GroupStream value73 = new GroupStream('H', 72, new byte[6] { 1, 2, 2, 4, 1, 1 });
			windowCache['H'] = value73;
			GroupStream value74 = new GroupStream('I', 73, new byte[6] { 1, 4, 2, 1, 1, 2 });
			windowCache['I'] = value74;
			GroupStream value75 = new GroupStream('J', 74, new byte[6] { 1, 4, 2, 2, 1, 1 });
			windowCache['J'] = value75;
			GroupStream value76 = new GroupStream('K', 75, new byte[6] { 2, 4, 1, 2, 1, 1 });
			windowCache['K'] = value76;
			GroupStream value77 = new GroupStream('L', 76, new byte[6] { 2, 2, 1, 1, 1, 4 });
			windowCache['L'] = value77;
			GroupStream value78 = new GroupStream('M', 77, new byte[6] { 4, 1, 3, 1, 1, 1 });
			windowCache['M'] = value78;
			GroupStream value79 = new GroupStream('N', 78, new byte[6] { 2, 4, 1, 1, 1, 2 });
			windowCache['N'] = value79;
			GroupStream value80 = new GroupStream('O', 79, new byte[6] { 1, 3, 4, 1, 1, 1 });
			windowCache['O'] = value80;
			GroupStream value81 = new GroupStream('P', 80, new byte[6] { 1, 1, 1, 2, 4, 2 });
			windowCache['P'] = value81;
			GroupStream value82 = new GroupStream('Q', 81, new byte[6] { 1, 2, 1, 1, 4, 2 });
			windowCache['Q'] = value82;
			GroupStream value83 = new GroupStream('R', 82, new byte[6] { 1, 2, 1, 2, 4, 1 });
			windowCache['R'] = value83;
			GroupStream value84 = new GroupStream('S', 83, new byte[6] { 1, 1, 4, 2, 1, 2 });
			windowCache['S'] = value84;
			GroupStream value85 = new GroupStream('T', 84, new byte[6] { 1, 2, 4, 1, 1, 2 });
			windowCache['T'] = value85;
			GroupStream value86 = new GroupStream('U', 85, new byte[6] { 1, 2, 4, 2, 1, 1 });
			windowCache['U'] = value86;
			GroupStream value87 = new GroupStream('V', 86, new byte[6] { 4, 1, 1, 2, 1, 2 });
			windowCache['V'] = value87;
			GroupStream value88 = new GroupStream('W', 87, new byte[6] { 4, 2, 1, 1, 1, 2 });
			windowCache['W'] = value88;
			GroupStream value89 = new GroupStream('X', 88, new byte[6] { 4, 2, 1, 2, 1, 1 });
			windowCache['X'] = value89;
			GroupStream value90 = new GroupStream('Y', 89, new byte[6] { 2, 1, 2, 1, 4, 1 });
			windowCache['Y'] = value90;
			GroupStream value91 = new GroupStream('Z', 90, new byte[6] { 2, 1, 4, 1, 2, 1 });
			windowCache['Z'] = value91;
			GroupStream value92 = new GroupStream('[', 91, new byte[6] { 4, 1, 2, 1, 2, 1 });
			windowCache['['] = value92;
			GroupStream value93 = new GroupStream('\\', 92, new byte[6] { 1, 1, 1, 1, 4, 3 });
			windowCache['\\'] = value93;
			GroupStream value94 = new GroupStream(']', 93, new byte[6] { 1, 1, 1, 3, 4, 1 });
			windowCache[']'] = value94;
			GroupStream value95 = new GroupStream('^', 94, new byte[6] { 1, 3, 1, 1, 4, 1 });
			windowCache['^'] = value95;
			GroupStream value96 = new GroupStream('_', 95, new byte[6] { 1, 1, 4, 1, 1, 3 });
			windowCache['_'] = value96;
			GroupStream value97 = new GroupStream('`', 96, new byte[6] { 1, 1, 4, 3, 1, 1 });
			windowCache['`'] = value97;
			GroupStream value98 = new GroupStream('a', 97, new byte[6] { 4, 1, 1, 1, 1, 3 });
			windowCache['a'] = value98;
			GroupStream value99 = new GroupStream('b', 98, new byte[6] { 4, 1, 1, 3, 1, 1 });
			windowCache['b'] = value99;
			GroupStream value100 = new GroupStream('c', 99, new byte[6] { 1, 1, 3, 1, 4, 1 });
			windowCache['c'] = value100;
			GroupStream value101 = new GroupStream('\u00f0', 102, new byte[6] { 4, 1, 1, 1, 3, 1 });
			windowCache['\u00f0'] = value101;
			GroupStream value102 = new GroupStream('\u00fa', 101, new byte[6] { 3, 1, 1, 1, 4, 1 });
			windowCache['\u00fa'] = value102;
			GroupStream value103 = new GroupStream('\u00fb', 100, new byte[6] { 1, 1, 4, 1, 3, 1 });
			windowCache['\u00fb'] = value103;
			GroupStream value104 = new GroupStream('\u00fe', 105, new byte[6] { 2, 1, 1, 2, 3, 2 });
			windowCache['\u00fe'] = value104;
			GroupStream value105 = new GroupStream('\u00ff', -1, new byte[7] { 2, 3, 3, 1, 1, 1, 2 });
			windowCache['\u00ff'] = value105;
		}

		/// <summary>
		/// Returns a one-element array holding the checksum symbol, or null when enableCheckSum is
		/// false. The sum starts with the start entry's ChangeNode and adds each symbol's
		/// ChangeNode times its 1-based position. For "1234" it is start + ChangeNode of (char)12 ×
		/// 1 + ChangeNode of (char)34 × 2, reduced modulo 103.
		/// </summary>
		protected internal override char[] GetCheckSumSymbols()
		{
			if (enableCheckSum)
			{
				GroupStream groupStream = windowCache[startSymbol];
				int num = groupStream.ChangeNode;
				// Reads through the virtual GetDataForChecksum, so a derived class can checksum
				// different text than the data field.
				string dataForChecksum = GetDataForChecksum();
				List<int> list = new List<int>();
				int num2 = dataForChecksum.IndexOf('\u00f0');
				while (num2 != -1)
				{
					list.Add(num2);
					num2 = dataForChecksum.IndexOf('\u00f0', num2 + 1);
				}
				string[] array;
				if (list.Count == 0)
				{
					array = new string[1] { dataForChecksum };
				}
				else
				{
					list.Insert(0, -1);
					list.Add(dataForChecksum.Length);
					List<string> list2 = new List<string>();
					for (int i = 1; i < list.Count; i++)
					{
						// Neighbouring indexes always differ by at least 1, so subtracting one
						// gives the piece length. Adjacent, leading or trailing separators give
						// empty pieces, which are dropped.
						int num3 = list[i] - list[i - 1];
						if (num3 > 0)
						{
							num3--;
						}
						string text = dataForChecksum.Substring(list[i - 1] + 1, num3);
						if (text != "")
						{
							list2.Add(text);
						}
						// A marker piece from DetachQueue(30226) follows every gap but the last,
						// so each separator keeps its place even when the text beside it was
						// empty.
						if (i < list.Count - 1)
						{
							list2.Add(FileCollection.DetachQueue(30226));
						}
					}
					array = list2.ToArray();
				}
				// Odd-length data pieces get the DetachQueue(30229) prefix. Marker pieces are left
				// alone because the loop below recognises them by exact comparison.
				for (int j = 0; j < array.Length; j++)
				{
					if (array[j].Length % 2 == 1 && array[j] != FileCollection.DetachQueue(30226))
					{
						array[j] = FileCollection.DetachQueue(30229) + array[j];
					}
				}
				// num4 is the 1-based weight. It grows by one per pair and per separator, so
				// positions count encoded symbols, not input characters.
				int num4 = 1;
				for (int k = 0; k < array.Length; k++)
				{
					dataForChecksum = array[k];
					if (dataForChecksum == FileCollection.DetachQueue(30226))
					{
						groupStream = windowCache['\u00f0'];
						num += groupStream.ChangeNode * num4;
						num4++;
						continue;
					}
					for (int l = 0; l < dataForChecksum.Length; l += 2)
					{
						// int.Parse throws on a slice that is not a number, so data pieces must
						// hold only digit text apart from the prefix.
						int index = int.Parse(dataForChecksum.Substring(l, 2));
						groupStream = windowCache[(char)index];
						// A missing entry adds nothing, but num4 still advances below, so later
						// positions stay aligned.
						if (groupStream != null)
						{
							num += groupStream.ChangeNode * num4;
						}
						num4++;
					}
				}
				// Keeps a non-negative sum within 0 to 102 before it is mapped back to a table
				// symbol.
				num %= 103;
				char c = GetSymbolByValue(num);
				return new char[1] { c };
			}
			// Null means no checksum symbol is added.
			return null;
		}

		/// <summary>
		/// Hook for the text the checksum reads; by default this is the data field unchanged.
		/// </summary>
		protected internal virtual string GetDataForChecksum()
		{
			return data;
		}

		protected override string GetDataToEncode(string originalData)
		{
			StringBuilder stringBuilder = new StringBuilder();
			string text = originalData;
			List<int> list = new List<int>();
			int num = text.IndexOf('\u00f0');
			while (num != -1)
			{
				list.Add(num);
				num = text.IndexOf('\u00f0', num + 1);
			}
			string[] array = null;
			if (list.Count == 0)
			{
				array = new string[1] { text };
			}
			else
			{
				list.Insert(0, -1);
				list.Add(text.Length);
				List<string> list2 = new List<string>();
				for (int i = 1; i < list.Count; i++)
				{
					int num2 = list[i] - list[i - 1];
					if (num2 > 0)
					{
						num2--;
					}
					// Same rule as in GetCheckSumSymbols: the piece lies strictly between two
					// separators, and empty pieces are skipped.
					string text2 = text.Substring(list[i - 1] + 1, num2);
					if (text2 != "")
					{
						list2.Add(text2);
					}
					if (i < list.Count - 1)
					{
						list2.Add(FileCollection.DetachQueue(30226));
					}
				}
				array = list2.ToArray();
			}
			for (int j = 0; j < array.Length; j++)
			{
				// Odd-length data pieces get the same prefix as in the checksum; marker pieces
				// keep their exact text so the loop below can spot them.
				if (array[j].Length % 2 == 1 && array[j] != FileCollection.DetachQueue(30226))
				{
					array[j] = FileCollection.DetachQueue(30229) + array[j];
				}
			}
			for (int k = 0; k < array.Length; k++)
			{
				text = array[k];
				if (text == FileCollection.DetachQueue(30226))
				{
					stringBuilder.Append('\u00f0');
					continue;
				}
				for (int l = 0; l < text.Length; l += 2)
				{
					// Each two-character slice becomes the character whose code equals its number.
					// For example, "07" becomes '\a', the table key with value 7.
					int index = int.Parse(text.Substring(l, 2));
					stringBuilder.Append((char)index);
				}
			}
			return stringBuilder.ToString();
		}
	}
}
