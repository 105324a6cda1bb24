using System;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Xamarin.Mac;

namespace MivaFen.Spatial
{
	/// <summary>
	/// Defines a set of formatting instructions for displaying numbers.
	/// </summary>
	public class PdfNumberFormat
	{
		#region .ctor
		/// <summary>
		/// Creates new instance of PdfNumberFormat class.
		/// </summary>
		public PdfNumberFormat() 
		{
			cosNumberFormat = new PdfCosDictionaryContainer();
			cosNumberFormat[PdfNames.Type] = PdfNames.NumberFormat;
		}

		/// <summary>
		/// Wraps a loaded dictionary without setting Type.
		/// </summary>
		internal PdfNumberFormat(PdfCosDictionary cosNumberFormat)
		{
			this.cosNumberFormat = cosNumberFormat;
		}
		#endregion

		#region Internal Properties
		internal PdfCosDictionary CosDictionary
		{
			get { return cosNumberFormat; }
		}
		#endregion

		#region Public Properties
		/// <summary>
		/// Gets or sets plain-text label of numbers' units.
		/// </summary>
		public string MeasureUnit
		{
			get { return cosNumberFormat.AddDomain(FileCollection.DetachQueue(24195), null); }
			set
			{
				// The unit label is required and cannot be cleared with null.
				if (value == null)
				{
					throw new ArgumentNullException(FileCollection.DetachQueue(24200));
				}

				cosNumberFormat[PdfNames.U] = new PdfCosString(value);
			}
		}

		/// <summary>
		/// Gets or sets the factor by which to multiply the real-world measurement to correspond to one default unit.
		/// </summary>
		public double ConversionFactor
		{
			// Returns 0 when the factor is absent.
			get { return cosNumberFormat.UnregisterAddin(FileCollection.DetachQueue(12792), 0d); }
			set { cosNumberFormat[PdfNames.C] = new PdfCosNumber(value); }
		}

		/// <summary>
		/// Gets or sets the manner in which fractional values should be displayed.
		/// </summary>
		public PdfFractionDisplay FractionDisplay
		{
			get
			{
				PdfFractionDisplay display = PdfFractionDisplay.Decimal;

				// When the entry is absent, the lookup falls back to a default that is not one of
				// the compared values, so the result stays Decimal.
				string displayStr = cosNumberFormat.AddDomain(FileCollection.DetachQueue(463), FileCollection.DetachQueue(24223));
				if (displayStr == FileCollection.DetachQueue(463))
				{
					display = PdfFractionDisplay.Fraction;
				}
				else if (displayStr == FileCollection.DetachQueue(13133))
				{
					display = PdfFractionDisplay.Round;
				}
				else if (displayStr == FileCollection.DetachQueue(24228))
				{
					display = PdfFractionDisplay.Truncate;
				}
				return display;
			}
			set
			{
				// Values outside the four known members are ignored, and the entry is left
				// unchanged.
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
		/// Gets or sets the acceptable decimal precision expressed as a power of 10.
		/// </summary>
		public int Precision
		{
			// Precision and Denominator read and write the same D entry, so setting one overwrites
			// the other; -1 means absent.
			get { return cosNumberFormat.OrderStub(FileCollection.DetachQueue(24223), -1); }
			set
			{
				// Accepts only multiples of 10, such as 10, 100 or 1000; 0 also passes this check.
				if ((value % 10) != 0)
				{
					throw new ArgumentOutOfRangeException(FileCollection.DetachQueue(24233));
				}
				cosNumberFormat[PdfNames.D] = new PdfCosNumber((double)value);
			}
		}

		/// <summary>
		/// Gets or sets the allowable denominators for fraction values.
		/// </summary>
		public int Denominator
		{
			get { return cosNumberFormat.OrderStub(FileCollection.DetachQueue(24223), -1); }
			set
			{
				// Zero is rejected; negative values are not checked.
				if (value == 0)
				{
					throw new ArgumentOutOfRangeException(FileCollection.DetachQueue(24252));
				}
				cosNumberFormat[PdfNames.D] = new PdfCosNumber((double)value);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether it need to reduce denominator in fraction.
		/// </summary>
		public bool ReduceFraction
		{
			get { return cosNumberFormat.EditActivator(FileCollection.DetachQueue(24275), false); }
			set { cosNumberFormat[PdfNames.FD] = value ? PdfCosBoolean.True : PdfCosBoolean.False; }
		}

		/// <summary>
		/// Gets or sets the characters to separate the integral part of the number into groups of thousands.
		/// </summary>
		public string ThousandsSeparator
		{
			get { return cosNumberFormat.AddDomain(FileCollection.DetachQueue(24282), null); }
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
		/// Gets or sets the character to separate the integral part of the number from its fractional part.
		/// </summary>
		public string DecimalSeparator
		{
			get { return cosNumberFormat.AddDomain(FileCollection.DetachQueue(24289), null); }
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
		/// Gets or sets a set of characters to be displayed before the numeric value.
		/// </summary>
		public string Prefix
		{
			get { return cosNumberFormat.AddDomain(FileCollection.DetachQueue(18976), null); }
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
		/// Gets or sets a set of characters to be displayed after the numeric value.
		/// </summary>
		public string Suffix
		{
			get { return cosNumberFormat.AddDomain(FileCollection.DetachQueue(24296), null); }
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
		/// Gets or sets a value indicating whether to display the measurement unit label as a prefix 
		/// </summary>
		public bool DisplayMeasureUnitAsPrefix
		{
			get { return cosNumberFormat.AddDomain(FileCollection.DetachQueue(12787), null) == PdfNames.P.Value; }
			// True writes P and false writes S, so the entry is always present after a set.
			set { cosNumberFormat[PdfNames.O] = value ? PdfNames.P : PdfNames.S; }
		}
		#endregion

		#region Private Fields
		private PdfCosDictionary cosNumberFormat;
		#endregion
	}
}
