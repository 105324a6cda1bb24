using System;

using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Spatial
{
	/// <summary>
	/// Defines the relationship between number in PDF and units of measure.
	/// </summary>
	public class PdfNumberFormat
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		public PdfNumberFormat()
		{
			cosNumberFormat = new PdfCosDictionaryContainer();
			cosNumberFormat[PdfNames.Type] = PdfNames.NumberFormat;
		}


		internal PdfNumberFormat(PdfCosDictionary cosDictionary)
        {
			this.cosNumberFormat = cosDictionary;
		}


		internal PdfCosDictionary ConnectTemplate
		{
			get
			{
				return cosNumberFormat;
			}
		}


		/// <summary>
		/// Gets or sets the label of the unit of measure.
		/// </summary>
		public string MeasureUnit
		{
			get
			{
				return cosNumberFormat.DetachIcon(PdfNames.U, null);
			}
			set
			{
				// Unlike the separator, prefix and suffix strings, MeasureUnit cannot be cleared
				// by assigning null.
				if (value == null)
				{
					throw new ArgumentNullException("Value can not be null.");
				}

				cosNumberFormat[PdfNames.U] = new PdfCosString(value);
			}
		}


		/// <summary>
		/// Gets or sets the factor value that defines the conversion factor to the unit of the measure.
		/// </summary>
		public double ConversionFactor
		{
			get
			{
				return cosNumberFormat.OrderView(PdfNames.C, 0);
			}
			set
			{
				cosNumberFormat[PdfNames.C] = new PdfCosNumber(value);
			}
		}


		/// <summary>
		/// Gets or sets if number is a fraction.
		/// </summary>
		public PdfFractionDisplay FractionDisplay
		{
			get
			{
				PdfFractionDisplay value = PdfFractionDisplay.Decimal;

				// The entry is read with default D, so a missing F entry reads as Decimal.
				string fmt = cosNumberFormat.DetachIcon(PdfNames.F, PdfNames.D);
				if (fmt == PdfNames.F)
				{
					value = PdfFractionDisplay.Fraction;
				}
				else if (fmt == PdfNames.R)
				{
					value = PdfFractionDisplay.Round;
				}
				else if (fmt == PdfNames.T)
				{
					value = PdfFractionDisplay.Truncate;
				}

				return value;
			}
			set
			{
				// Enum values outside the four cases leave the F entry unchanged.
				switch (value)
				{
					case PdfFractionDisplay.Decimal:
						cosNumberFormat[PdfNames.F] = PdfNames.D;
						break;

					case PdfFractionDisplay.Fraction:
						cosNumberFormat[PdfNames.F] = PdfNames.F;
						break;

					case PdfFractionDisplay.Round:
						cosNumberFormat[PdfNames.F] = PdfNames.R;
						break;

					case PdfFractionDisplay.Truncate:
						cosNumberFormat[PdfNames.F] = PdfNames.T;
						break;
				}
			}
		}


		/// <summary>
		/// Gets or sets the precision of the decimal display as a multiple of 10.
		/// </summary>
		public int Precision
		{
			get
			{
				// Precision and Denominator share the D key, so setting one overwrites the other;
				// -1 is returned when the entry is absent.
				return cosNumberFormat.AddQueue(PdfNames.D, -1);
			}
			set
			{
				// Zero and negative multiples of 10 also pass this check.
				if (value % 10 != 0)
				{
					throw new ArgumentOutOfRangeException("Precision must be positive multipler of 10.");
				}

				cosNumberFormat[PdfNames.D] = new PdfCosNumber(value);
			}
		}


		/// <summary>
		/// Gets or sets the required fractional accuracy as the denominator of the fraction, for example, the value 16 for the nearest 16th, 16ths, or 16/16ths.
		/// </summary>
		public int Denominator
		{
			get
			{
				return cosNumberFormat.AddQueue(PdfNames.D, -1);
			}
			set
			{
				// Only zero is rejected; negative values are stored as given.
				if (value == 0)
				{
					throw new ArgumentOutOfRangeException("Denominator cannot equal zero.");
				}

				cosNumberFormat[PdfNames.D] = new PdfCosNumber(value);
			}
		}


		/// <summary>
		/// Gets or sets a flag specifying whether a fraction should be reduced to lowest terms.
		/// </summary>
		public bool ReduceFraction
		{
			get
			{
				return cosNumberFormat.RemoveContext(PdfNames.FD, false);
			}
			set
			{
				cosNumberFormat[PdfNames.FD] = value ? PdfCosBoolean.True : PdfCosBoolean.False;
			}
		}


		/// <summary>
		/// Gets or sets the digit grouping separator.
		/// </summary>
		public string ThousandsSeparator
		{
			get
			{
				return cosNumberFormat.DetachIcon(PdfNames.RT, null);
			}
			set
			{
				if (value != null)
				{
					cosNumberFormat[PdfNames.RT] = new PdfCosString(value);
				}
				else
				{
					cosNumberFormat[PdfNames.RT] = null;
				}
			}
		}


		/// <summary>
		/// Gets or sets the decimal point character.
		/// </summary>
		public string DecimalSeparator
		{
			get
			{
				return cosNumberFormat.DetachIcon(PdfNames.RD, null);
			}
			set
			{
				if (value != null)
				{
					cosNumberFormat[PdfNames.RD] = new PdfCosString(value);
				}
				else
				{
					cosNumberFormat[PdfNames.RD] = null;
				}
			}
		}


		/// <summary>
		/// Gets or sets some text to be displayed before the number.
		/// </summary>
		public string Prefix
		{
			get
			{
				return cosNumberFormat.DetachIcon(PdfNames.PS, null);
			}
			set
			{
				if (value != null)
				{
					cosNumberFormat[PdfNames.PS] = new PdfCosString(value);
				}
				else
				{
					cosNumberFormat[PdfNames.PS] = null;
				}
			}
		}


		/// <summary>
		/// Gets or sets some text to be displayed after the number.
		/// </summary>
		public string Suffix
		{
			get
			{
				return cosNumberFormat.DetachIcon(PdfNames.SS, null);
			}
			set
			{
				if (value != null)
				{
					cosNumberFormat[PdfNames.SS] = new PdfCosString(value);
				}
				else
				{
					cosNumberFormat[PdfNames.SS] = null;
				}
			}
		}


		/// <summary>
		/// Gets or sets the value that specifies if the unit of measure is displayed before or after the numeric value.
		/// </summary>
		public bool DisplayMeasureUnitAsPrefix
		{
			get
			{
				// The setter writes the name P or S; the getter reads the entry as a name
				// with default S.
				string position = cosNumberFormat.DetachIcon(PdfNames.O, PdfNames.S);
				return position == PdfNames.P;
			}
			set
			{
				cosNumberFormat[PdfNames.O] = value ? PdfNames.P : PdfNames.S;
			}
		}


		private PdfCosDictionary cosNumberFormat;
	}
}
