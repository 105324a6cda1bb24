using System;
using System.Globalization;

namespace MivaFen.Content
{
	/// <summary>
	/// Provides bates number.
	/// </summary>
	public class PdfBatesNumberProvider
	{
		private int startNumber;
		private int numberOfDigits;
		private string prefix;
		private string suffix;

		/// <summary>
		/// Create new instance of bates number provider.
		/// </summary>
		public PdfBatesNumberProvider()
		{
			startNumber = 1;
			numberOfDigits = 6;
			prefix = "";
			suffix = "";
		}

		/// <summary>
		/// Gets or sets the start page number.
		/// </summary>
		public int StartNumber
		{
			get
			{
				return startNumber;
			}
			set
			{
				startNumber = value;
			}
		}

		/// <summary>
		/// Gets or sets number of digits of bates number. 
		/// </summary>
		public int NumberOfDigits
		{
			get
			{
				return numberOfDigits;
			}
			set
			{
				numberOfDigits = value;
			}
		}

		/// <summary>
		/// Gets or sets prefix of bates number.
		/// </summary>
		public string Prefix
		{
			get
			{
				return prefix;
			}
			set
			{
				this.prefix = value ?? "";
			}
		}

		/// <summary>
		/// Gets or sets suffix of bates number.
		/// </summary>
		public string Suffix
		{
			get
			{
				return suffix;
			}
			set
			{
				suffix = value ?? "";
			}
		}

		/// <summary>
		/// Stored in the page PieceInfo as a record of the settings; the exact text is not parsed
		/// by any code here.
		/// </summary>
		internal string GetOptions()
		{
			return String.Format(CultureInfo.InvariantCulture, "Start Number: {0} Nun Of Digits: {1} Prefix: {2} Suffix: {3}", StartNumber, NumberOfDigits, prefix, suffix);
		}

		/// <summary>
		/// Gets bates number for the spcified page index.
		/// </summary>
		/// <param name="pageIndex">Page index of bates number.</param>
		/// <returns>Bates number.</returns>
		public virtual string GetBatesNumber(int pageIndex)
		{
			// Numbers are the start number plus the page index, padded with zeros. For example
			// start 1, 6 digits, index 4 gives "000005". Longer numbers are not cut, and a
			// negative sum keeps its sign before the zeros.
			string num = String.Format(CultureInfo.InvariantCulture, "{0}", startNumber + pageIndex).PadLeft(numberOfDigits, '0');

			return prefix + num + suffix;
		}
	}
}
