using MivaFen.Xamarin.iOS;
using System.Globalization;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;

namespace MivaFen.Content
{
	/// <summary>
	/// Represents the Bates number provider.
	/// </summary>
	public class PdfBatesNumberProvider
	{
        private int start;
        private int digits;
        private string prefix;
        private string suffix;

        /// <summary>
        /// Initialize a new instance of the PdfBatesNumberProvider class.
        /// </summary>
        public PdfBatesNumberProvider()
        {
            this.start = 1;
            this.digits = 6;
            this.prefix = "";
            this.suffix = "";   
        }

		/// <summary>
		/// Gets or sets the Bates number starting number.
		/// </summary>
		public int StartNumber
		{
			get
			{
				return this.start;
			}
			set
			{
				this.start = value;
			}
		}

		/// <summary>
		/// Gets or sets the Bates number total of digits.
		/// </summary>
		public int NumberOfDigits
		{
			get
			{
				return this.digits;
			}
			set
			{
				this.digits = value;
			}
		}

		/// <summary>
		/// Gets or sets the Bates number prefix.
		/// </summary>
		public string Prefix
		{
			get
			{
				return this.prefix;
			}
			set
			{
				this.prefix = value ?? "";
			}
		}

		/// <summary>
		/// Gets or sets the Bates number suffix.
		/// </summary>
		public string Suffix
		{
			get
			{
				return this.suffix;
			}
			set
			{
				this.suffix = value ?? "";
			}
		}

		internal string GetPattern()
		{
			// The pattern is formatted with the invariant culture, so the recorded text does not
			// change with device locale.
			return string.Format(CultureInfo.InvariantCulture, PdfMessages.InternalError_BatesNumberPatternFormat, this.start, this.digits, this.prefix, this.suffix);
		}

		/// <summary>
		/// Gets Bates number for page at specific index.
		/// </summary>
		/// <param name="pageIndex">Page index for which to retrieve Bates number.</param>
		public virtual string GetBatesNumber(int pageIndex)
		{
			// PadLeft only adds digits: start 1, index 4, 6 digits gives "000005", and a value
			// longer than the digit count is left whole. A negative value pads as "-1" turns into
			// "0000-1".
			string number = string.Format(CultureInfo.InvariantCulture, "{0}", this.start + pageIndex).PadLeft(this.digits, '0');
			return prefix + number + suffix;
		}
	}
}
