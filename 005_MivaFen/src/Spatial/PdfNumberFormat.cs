using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen.Spatial
{
	/// <summary>
	/// Defines a number format dictionary.
	/// </summary>
	public class PdfNumberFormat
	{
		/// <summary>
		/// Every property reads and writes this dictionary directly, so changes show up in the PDF
		/// object at once.
		/// </summary>
		private PdfCosDictionary cosDictionary;

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfNumberFormat" /> class.
		/// </summary>
		public PdfNumberFormat()
		{
			// A new format is a container dictionary with Type set to NumberFormat. The internal
			// constructor wraps an existing dictionary as it is and adds nothing.
			cosDictionary = new PdfCosDictionaryContainer();
			cosDictionary[PdfNames.Type] = PdfNames.NumberFormat;
		}

		internal PdfNumberFormat(PdfCosDictionary cosDictionary)
		{
			this.cosDictionary = cosDictionary;
		}

		internal PdfCosDictionary CosDictionary
		{
			get { return cosDictionary; }
		}

		/// <summary>
		/// Gets or sets the unit of measurement for coordinates that are relative to the measure dictionary that contains this number format dictionary.
		/// </summary>
		/// <value>
		/// The unit of measurement.
		/// </value>
		public string MeasureUnit
		{
			get { return cosDictionary.GetElementAsString(PdfNames.U); }
			set
			{
				// Null is rejected here, so the U entry cannot be removed through this setter.
				if (value == null)
				{
					throw new ArgumentNullException("value");
				}

				cosDictionary[PdfNames.U] = new PdfCosString(value);
			}
		}

		/// <summary>
		/// Gets or sets the conversion factor that relates the current unit of measurement to decimal number format.It should be specified as real number.
		/// </summary>
		/// <value>
		/// The conversion factor.
		/// </value>
		public double ConversionFactor
		{
			get { return cosDictionary.GetElementAsDouble(PdfNames.C); }
			set { cosDictionary[PdfNames.C] = new PdfCosNumber(value); }
		}

		/// <summary>
		/// Gets or sets the method for expressing measurement values that are not integers in fractional form.
		/// </summary>
		/// <value>
		/// The fraction display.
		/// </value>
		public PdfFractionDisplay FractionDisplay
		{
			get
			{
				// Decimal is the result for a missing F entry and for any name other than F, R or
				// T.
				PdfFractionDisplay fractionDisplay = PdfFractionDisplay.Decimal;

				// D is the default passed for a missing F entry, which also maps to Decimal.
				string fractionDisplayType = cosDictionary.GetElementAsString(PdfNames.F, PdfNames.D);

				if (fractionDisplayType == PdfNames.F)
				{
					fractionDisplay = PdfFractionDisplay.Fraction;
				}
				else if (fractionDisplayType == PdfNames.R)
				{
					fractionDisplay = PdfFractionDisplay.Round;
				}
				else if (fractionDisplayType == PdfNames.T)
				{
					fractionDisplay = PdfFractionDisplay.Truncate;
				}

				return fractionDisplay;
			}
			set
			{
				// A value outside these four members leaves F unchanged.
				switch (value)
				{
					case PdfFractionDisplay.Decimal:
						cosDictionary[PdfNames.F] = PdfNames.D;
						break;
					case PdfFractionDisplay.Fraction:
						cosDictionary[PdfNames.F] = PdfNames.F;
						break;
					case PdfFractionDisplay.Round:
						cosDictionary[PdfNames.F] = PdfNames.R;
						break;
					case PdfFractionDisplay.Truncate:
						cosDictionary[PdfNames.F] = PdfNames.T;
						break;
				}
			}
		}

		/// <summary>
		/// Gets or sets the number of digits after the decimal point (or, equivalently, the denominator of the fraction) to which measurements are to be rounded.
		/// </summary>
		/// <value>
		/// The precision.
		/// </value>
		public int Precision
		{
			// Precision and Denominator share the D entry, so setting one changes what the other
			// reads. Both return -1 when D is absent.
			get { return cosDictionary.GetElementAsInt(PdfNames.D, -1); }
			set
			{
				// Only multiples of ten pass. For example, 100 is stored and 25 throws. Zero and
				// -10 also pass, because their remainder is 0.
				if (value % 10 != 0)
				{
					throw new ArgumentOutOfRangeException("value");
				}

				cosDictionary[PdfNames.D] = new PdfCosNumber(value);
			}
		}

		/// <summary>
		/// Gets or sets the denominator of the fraction to which measurements are to be rounded.
		/// </summary>
		/// <value>
		/// The denominator.
		/// </value>
		public int Denominator
		{
			get { return cosDictionary.GetElementAsInt(PdfNames.D, -1); }
			set
			{
				// Only zero is refused. Negative values are stored as given.
				if (value == 0)
				{
					throw new ArgumentOutOfRangeException("value");
				}

				cosDictionary[PdfNames.D] = new PdfCosNumber(value);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether fractions are to be reduced.
		/// </summary>
		/// <value>
		///   <c>true</c> if reduce fraction; otherwise, <c>false</c>.
		/// </value>
		public bool ReduceFraction
		{
			// Writes always store the shared True or False object.
			get { return !cosDictionary.GetElementAsBool(PdfNames.FD); }
			set { cosDictionary[PdfNames.FD] = value ? PdfCosBoolean.False : PdfCosBoolean.True; }
		}

		/// <summary>
		/// Gets or sets the thousands separator to be used when expressing a number as a string.
		/// </summary>
		/// <value>
		/// The thousands separator.
		/// </value>
		public string ThousandsSeparator
		{
			get { return cosDictionary.GetElementAsString(PdfNames.RT); }
			set
			{
				// Null removes the entry by assigning null to the key. RD, PS and SS behave the
				// same way.
				if (value != null)
				{
					cosDictionary[PdfNames.RT] = new PdfCosString(value);
				}
				else
				{
					cosDictionary[PdfNames.RT] = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the decimal point separator to be used when expressing a number as a string.
		/// </summary>
		/// <value>
		/// The decimal separator.
		/// </value>
		public string DecimalSeparator
		{
			get { return cosDictionary.GetElementAsString(PdfNames.RD); }
			set 
			{
				if (value != null)
				{
					cosDictionary[PdfNames.RD] = new PdfCosString(value);
				}
				else
				{
					cosDictionary[PdfNames.RD] = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the prefix to be associated with the string.
		/// </summary>
		/// <value>
		/// The prefix.
		/// </value>
		public string Prefix
		{
			get { return cosDictionary.GetElementAsString(PdfNames.PS); }
			set
			{
				if (value != null)
				{
					cosDictionary[PdfNames.PS] = new PdfCosString(value);
				}
				else
				{
					cosDictionary[PdfNames.PS] = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the suffix to be associated with the string.
		/// </summary>
		/// <value>
		/// The suffix.
		/// </value>
		public string Suffix
		{
			get { return cosDictionary.GetElementAsString(PdfNames.SS); }
			set
			{
				if (value != null)
				{
					cosDictionary[PdfNames.SS] = new PdfCosString(value);
				}
				else
				{
					cosDictionary[PdfNames.SS] = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether measurement units with no postfix string are to be displayed using the Unicode character PUNCTUATION SPACE (U+2008) as a separator between value and unit; otherwise, they are be displayed with no separator. Measurement units that have postfix sample strings always use the Unicode SPACE character(U+0020) as a separator.
		/// </summary>
		/// <value>
		///   <c>true</c> if display measure unit as prefix; otherwise, <c>false</c>.
		/// </value>
		public bool DisplayMeasureUnitAsPrefix
		{
			// Only the name P reads as true. A missing O entry or any other name reads as false,
			// and the setter always writes either P or S.
			get { return cosDictionary.GetElementAsString(PdfNames.O) == PdfNames.P; }
			set { cosDictionary[PdfNames.O] = value ? PdfNames.P : PdfNames.S; }
		}
	}
}
