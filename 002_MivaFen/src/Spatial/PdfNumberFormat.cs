using MivaFen.Core;
using MivaFen.Core.Cos;
namespace MivaFen.Spatial
{
    /// <summary>
    /// Represents the PDF Number format of dictionaries.
    /// </summary>
    public class PdfNumberFormat
    {
        private PdfCosDictionary cosNumberFormat;
        /// <summary>
        /// Initializes a new instance of the PdfNumberFormat class.
        /// </summary>
        public PdfNumberFormat()
        {
            cosNumberFormat = new PdfCosDictionaryContainer();
            cosNumberFormat[PdfNames.Type] = PdfNames.NumberFormat;
        }
        internal PdfNumberFormat(PdfCosDictionary dictionary)
        {
            this.cosNumberFormat = dictionary;
        }
        internal PdfCosDictionary CosDictionary
		{
			get
			{
				return cosNumberFormat;
			}
		}
        /// <summary>
        /// Gets or sets units of the format numerical value. 
        /// </summary>
        /// <value>
        /// The units of the format numerical value. 
		/// </value>
        public string MeasureUnit
		{
			get
			{
				// Returns null when no U entry is stored.
				return cosNumberFormat.GetKeyValueAsString("/U", null);
			}
			set
			{
				if (value == null)
				{
					throw new
					System.ArgumentNullException("MeasureUnit");
				}
				cosNumberFormat[PdfNames.U] =
                    new PdfCosString(value);
			}
		}
        /// <summary>
        /// Gets or sets the conversion factor.
        /// </summary>
        /// <value>
        /// The conversion factor.
        /// </value>
        public double ConversionFactor
		{
			get
			{
				// Returns 0 when no C entry is stored.
				return cosNumberFormat.GetKeyValueAsNumber("/C", 0d);
			}
			set
			{
                cosNumberFormat[PdfNames.C] =
					new PdfCosNumber(value);
			}
		}
        /// <summary>
        /// Gets or sets the value that represents display method of the fractions.
        /// </summary>
        /// <value>
        /// The fraction display unit is default Decimal.
        /// </value>
        public PdfFractionDisplay FractionDisplay
		{
			get
			{
				PdfFractionDisplay fractionDisplay =
					PdfFractionDisplay.Decimal;
				// A missing F entry reads as D, that is Decimal; unrecognized names also give
				// Decimal.
				string fraction = cosNumberFormat.GetKeyValueAsString("/F", "/D");
				switch (fraction)
				{
					case "/F":
						fractionDisplay = PdfFractionDisplay.Fraction;
						break;
					case "/R":
						fractionDisplay = PdfFractionDisplay.Round;
						break;
					case "/T":
						fractionDisplay = PdfFractionDisplay.Truncate;
						break;
				}
				return fractionDisplay;
			}
			set
			{
				// An enum value outside the four cases leaves the stored entry unchanged.
				switch (value)
				{
					case PdfFractionDisplay.Decimal:
                        cosNumberFormat[PdfNames.F] =
							PdfNames.D;
						break;
					case PdfFractionDisplay.Fraction:
                        cosNumberFormat[PdfNames.F] =
							PdfNames.F;
						break;
					case PdfFractionDisplay.Round:
                        cosNumberFormat[PdfNames.F] =
							PdfNames.R;
						break;
					case PdfFractionDisplay.Truncate:
                        cosNumberFormat[PdfNames.F] =
							PdfNames.T;
						break;
				}
			}
		}
        /// <summary>
        /// Gets or sets the value that represents decimal precision, to the number of decimal places.
        /// </summary>
        /// <value>
        /// Decimal precision in decimal places.
        /// </value>
        public int Precision
		{
			get
			{
				// Precision and Denominator both read and write the D key, so setting one
				// overwrites the other. A missing entry reads as -1.
				return cosNumberFormat.GetKeyValueAsInteger("/D", -1);
			}
			set
			{
				// Only multiples of 10 are accepted, for example 100; 0 also passes this check.
				if (value % 10 != 0)
				{
					throw new
					System.ArgumentOutOfRangeException("Precision");
				}
                cosNumberFormat[PdfNames.D] = new
					PdfCosNumber(value);
			}
		}
        /// <summary>
        /// Gets or sets the Fraction precision.
        /// </summary>
        /// <value>
        /// Returns fraction precision.
        /// </value>
        public int Denominator
		{
			get
			{
				return cosNumberFormat.GetKeyValueAsInteger("/D", -1);
			}
			set
			{
				// Zero is the only rejected value; negative numbers are stored as given.
				if (value == 0)
				{
					throw new
					System.ArgumentOutOfRangeException("Denominator");
				}
                cosNumberFormat[PdfNames.D] = new
					PdfCosNumber(value);
			}
		}
        /// <summary>
        /// Gets or sets a value indicating whether reduce fraction.
        /// </summary>
        /// <value>
        /// true if reduce fraction; otherwise, false.
        /// </value>
        public bool ReduceFraction
		{
			get
			{
				return !cosNumberFormat.GetKeyValueAsBool("/FD", false);
			}
			set
			{
                cosNumberFormat[PdfNames.FD] = value
					? PdfCosBoolean.False : PdfCosBoolean.True;
			}
		}
        /// <summary>
        /// Gets or sets the thousands separator.
        /// </summary>
        /// <value>
        /// Thousands separator.
        /// </value>
        public string ThousandsSeparator
		{
			get
			{
				return cosNumberFormat.GetKeyValueAsString("/RT", null);
			}
			set
			{
				if (value != null)
				{
                    cosNumberFormat[PdfNames.RT] =
						new PdfCosString(value);
				}
				else
				{
                    cosNumberFormat[PdfNames.RT] = null;
				}
			}
		}
        /// <summary>
        /// Gets or sets the decimal separator.
        /// </summary>
        /// <value>
        /// Decimal separator.
        /// </value>
        public string DecimalSeparator
		{
			get
			{
				return cosNumberFormat.GetKeyValueAsString("/RD", null);
			}
			set
			{
				if (value != null)
				{
                    cosNumberFormat[PdfNames.RD] =
						new PdfCosString(value);
				}
				else
				{
                    cosNumberFormat[PdfNames.RD] = null;
				}
			}
		}
        /// <summary>
        /// Gets or sets the prefix.
        /// </summary>
        /// <value>
		/// Prefix. 
        /// </value>
        public string Prefix
		{
			get
			{
				return cosNumberFormat.GetKeyValueAsString("/PS", null);
			}
			set
			{
				if (value != null)
				{
                    cosNumberFormat[PdfNames.PS] =
						new PdfCosString(value);
				}
				else
				{
                    cosNumberFormat[PdfNames.PS] = null;
				}
			}
		}
        /// <summary>
        /// Gets or sets the suffix.
        /// </summary>
        /// <value>
        /// Suffix.
        /// </value>
        public string Suffix
		{
			get
			{
				return cosNumberFormat.GetKeyValueAsString("/SS", null);
			}
			set
			{
				if (value != null)
				{
                    cosNumberFormat[PdfNames.SS] =
						new PdfCosString(value);
				}
				else
				{
                    cosNumberFormat[PdfNames.SS] = null;
				}
			}
		}
        /// <summary>
        /// Gets or sets a value indicating whether display measure unit as prefix.
        /// </summary>
        /// <value>
        /// true if display measure unit as prefix; otherwise, false.
        /// </value>
        public bool DisplayMeasureUnitAsPrefix
		{
			get
			{
				return cosNumberFormat.GetKeyValueAsString("/O", "/S") == "/P";
			}
			set
			{
                cosNumberFormat[PdfNames.O] = value
					? PdfNames.P : PdfNames.S;
			}
		}
    }
}
