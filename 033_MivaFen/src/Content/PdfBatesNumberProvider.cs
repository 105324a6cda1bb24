/*
 * Turns a zero-based page index into a Bates label made of a prefix, a zero-padded number and a
 * suffix, and can write its settings as an XML element.
 */
using System.Globalization;

namespace MivaFen.Content
{
	public class PdfBatesNumberProvider
	{
		int startNumber;
		int numberOfDigits;
		string prefix;
		string suffix;

		public PdfBatesNumberProvider()
		{
			startNumber = 1;
			numberOfDigits = 6;
			prefix = "";
			suffix = "";
		}

		public int StartNumber { get => startNumber; set => startNumber = value; }

		public int NumberOfDigits { get => numberOfDigits; set => numberOfDigits = value; }

		public string Prefix { get => prefix; set => prefix = value ?? ""; }

		public string Suffix { get => suffix; set => suffix = value ?? ""; }

		internal string HideRegistry()
		{
			return string.Format(CultureInfo.InvariantCulture, "<Bates start=\"{0}\" ndigits=\"{1}\" prefix=\"{2}\" suffix=\"{3}\"/>", startNumber, numberOfDigits, prefix, suffix);
		}

		public virtual string GetBatesNumber(int pageIndex)
		{
			// PadLeft only widens the text: with start 1 and six digits, index 4 gives 000005,
			// while a number longer than the width keeps every digit.
			string number = string.Format(CultureInfo.InvariantCulture, "{0}", startNumber + pageIndex).PadLeft(numberOfDigits, '0');

			return prefix + number + suffix;
		}
	}
}
