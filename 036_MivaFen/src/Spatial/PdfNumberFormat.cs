using System;

using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Spatial
{
	/// <summary>
	/// Represents a number format entry.
	/// </summary>
	public class PdfNumberFormat
	{
		private PdfCosDictionary cosNumberFormat;

		/// <summary>
		/// Gets the PdfCosDictionary object of the PdfNumberFormat instance.
		/// </summary>
		internal PdfCosDictionary CosDictionary
		{
			get { return cosNumberFormat; }
		}
		/// <summary>
		/// Gets or sets a string with the unit label for the associated number format.
		/// Value must not be null.
		/// </summary>
		public string MeasureUnit
		{
			get
			{
				return cosNumberFormat.ClearEditor(Win.ActivatorEditor.ConnectActivity(23542), null);
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException(Win.ActivatorEditor.ConnectActivity(23547));
				}
				cosNumberFormat[PdfNames.U] = new PdfCosString(value);
			}
		}

		/// <summary>
		/// Gets or sets a conversion factor that shall be multiplied with the value in the measure's X dictionary entry to produce
		/// a new value in the number format's units.
		/// </summary>
		public double ConversionFactor
		{
			get
			{
				// Returns 0 when the entry is absent.
				return cosNumberFormat.ToggleStream(Win.ActivatorEditor.ConnectActivity(13341), 0);
			}
			set
			{
				cosNumberFormat[PdfNames.C] = new PdfCosNumber(value);
			}
		}

		/// <summary>
		/// Gets or sets specifies the fraction display style for the value.
		/// </summary>
		public PdfFractionDisplay FractionDisplay
		{
			get
			{
				PdfFractionDisplay result = PdfFractionDisplay.Decimal;
				// The default passed here decides the fallback; any name other than the three
				// checked below gives Decimal.
				string fd = cosNumberFormat.ClearEditor(Win.ActivatorEditor.ConnectActivity(648), Win.ActivatorEditor.ConnectActivity(23570));
				if (fd == Win.ActivatorEditor.ConnectActivity(648))
				{
					result = PdfFractionDisplay.Fraction;
				}
				else if (fd == Win.ActivatorEditor.ConnectActivity(13682))
				{
					result = PdfFractionDisplay.Round;
				}
				else if (fd == Win.ActivatorEditor.ConnectActivity(23575))
				{
					result = PdfFractionDisplay.Truncate;
				}
				return result;
			}

			set
			{
				// Values outside the four cases leave the existing F entry unchanged.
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
		/// Gets or sets specifies the number of decimal places to be used when displaying numbers.
		/// </summary>
		public int Precision
		{
			get
			{
				// Returns -1 when the entry is absent; this reads the same key as Denominator.
				return cosNumberFormat.SplitCommand(Win.ActivatorEditor.ConnectActivity(23570), -1);
			}

			set
			{
				// Only multiples of 10 are accepted, for example 100 for two decimal places; 0
				// also passes.
				if (value % 10 != 0)
				{
					throw new ArgumentOutOfRangeException(Win.ActivatorEditor.ConnectActivity(23580));
				}
				// Precision and Denominator share the D entry, so setting one overwrites the
				// other.
				cosNumberFormat[PdfNames.D] = new PdfCosNumber(value);
			}
		}

		/// <summary>
		/// Gets or sets the denominator to be used when converting decimal measurements to fractional measurements.
		/// </summary>
		public int Denominator
		{
			get
			{
				return cosNumberFormat.SplitCommand(Win.ActivatorEditor.ConnectActivity(23570), -1);
			}
			set
			{
				// Zero is rejected since it cannot serve as a denominator; negative values are not
				// checked.
				if (value == 0)
				{
					throw new ArgumentOutOfRangeException(Win.ActivatorEditor.ConnectActivity(23599));
				}
				cosNumberFormat[PdfNames.D] = new PdfCosNumber(value);
			}
		}

		/// <summary>
		/// Gets or sets a conversion factor that specifies whether fractions should be reduced.
		/// </summary>
		public bool ReduceFraction
		{
			get
			{
				return cosNumberFormat.ListCondition(Win.ActivatorEditor.ConnectActivity(23622), false);
			}
			set
			{
				// Always writes an explicit boolean, so false is stored rather than removing the
				// entry.
				cosNumberFormat[PdfNames.FD] = value ? PdfCosBoolean.True : PdfCosBoolean.False;
			}
		}

		/// <summary>
		/// Gets or sets a string representing an alternative string to use for the "thousands" separators
		/// which would normally be a comma.
		/// </summary>
		public string ThousandsSeparator
		{
			get
			{
				return cosNumberFormat.ClearEditor(Win.ActivatorEditor.ConnectActivity(23629), null);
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
		/// Gets or sets a string representing an alternative string to use for the decimal separator which would normally be a period.
		/// </summary>
		public string DecimalSeparator
		{
			get
			{
				return cosNumberFormat.ClearEditor(Win.ActivatorEditor.ConnectActivity(23636), null);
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
		/// Gets or sets a string representing the value to prepend to the number.
		/// May be null.
		/// </summary>
		public string Prefix
		{
			get
			{
				return cosNumberFormat.ClearEditor(Win.ActivatorEditor.ConnectActivity(18308), null);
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
		/// Gets or sets a string representing the value to append to the number.
		/// </summary>
		public string Suffix
		{
			get
			{
				return cosNumberFormat.ClearEditor(Win.ActivatorEditor.ConnectActivity(23643), null);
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
		/// Gets or sets a value indicating whether the string value of the Prefix entry shall be placed before
		/// the number or after the number.
		/// </summary>
		public bool DisplayMeasureUnitAsPrefix
		{
			get
			{
				return cosNumberFormat.ClearEditor(Win.ActivatorEditor.ConnectActivity(13336), null) == PdfNames.P.Value;
			}
			set
			{
				// Stores a name rather than a boolean: P for prefix and S for suffix.
				cosNumberFormat[PdfNames.O] = value ? PdfNames.P : PdfNames.S;
			}
		}

		/// <summary>
		/// Constructs new instance of the PdfNumberFormat class.
		/// </summary>
		public PdfNumberFormat()
		{
			cosNumberFormat = new PdfCosDictionaryContainer();
			cosNumberFormat[PdfNames.Type] = PdfNames.NumberFormat;
		}

		/// <summary>
		/// Wraps the given dictionary without adding a Type entry.
		/// </summary>
		internal PdfNumberFormat(PdfCosDictionary cosDictionary)
		{
			cosNumberFormat = cosDictionary;
		}
	}
}
