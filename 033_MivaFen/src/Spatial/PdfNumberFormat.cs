/*
 * Maps typed properties onto the keys of a NumberFormat dictionary: U, C, F, D, FD, RT, RD, PS, SS
 * and O. Getters read the dictionary on every call and setters write new COS objects. The wrapper
 * therefore keeps no state beyond the dictionary, which UnregisterClient hands to
 * PdfNumberFormatCollection.
 */
using MivaFen.Core.Cos;
using MivaFen.Core;
using System;

namespace MivaFen.Spatial
{
    public class PdfNumberFormat
    {
        private PdfCosDictionary cosNumberFormat;

        public PdfNumberFormat()
        {
            this.cosNumberFormat = new PdfCosDictionaryContainer();
            this.cosNumberFormat[PdfNames.Type] = PdfNames.NumberFormat;
        }

        /// <summary>
        /// Adopts a parsed dictionary as it is; unlike the public constructor, it adds no Type
        /// entry.
        /// </summary>
        internal PdfNumberFormat(PdfCosDictionary cosNumberFormat)
        {
            this.cosNumberFormat = cosNumberFormat;
        }

        internal PdfCosDictionary UnregisterClient
        {
            get { return cosNumberFormat; }
        }

        public String MeasureUnit
        {
            get
            {
                return cosNumberFormat.JoinForm("/U", null);
            }
            set
            {
                // MeasureUnit is required: null throws here instead of reaching the indexer,
                // unlike the separator, prefix and suffix strings below.
                if (value == null)
                {
                    throw new ArgumentNullException("MeasureUnit");
                }

                cosNumberFormat[PdfNames.U] = new PdfCosString(value);
            }
        }

        public double ConversionFactor
        {
            get
            {
                // Reads C with 0 as the second argument; the setter accepts any double.
                return cosNumberFormat.CleanContext("/C", 0);
            }
            set
            {
                cosNumberFormat[PdfNames.C] = new PdfCosNumber(value);
            }
        }

        public PdfFractionDisplay FractionDisplay
        {
            get
            {
                PdfFractionDisplay result = PdfFractionDisplay.Decimal;

                // Any value other than /F, /R or /T, including /D, reads as Decimal.
                string value = cosNumberFormat.JoinForm("/F", "/D");
                if (value == "/F")
                {
                    result = PdfFractionDisplay.Fraction;
                }
                else if (value == "/R")
                {
                    result = PdfFractionDisplay.Round;
                }
                else if (value == "/T")
                {
                    result = PdfFractionDisplay.Truncate;
                }

                return result;
            }

            set
            {
                switch (value)
                {
                    case PdfFractionDisplay.Decimal:
                        this.cosNumberFormat[PdfNames.F] = PdfNames.D;
                        break;
                    case PdfFractionDisplay.Fraction:
                        this.cosNumberFormat[PdfNames.F] = PdfNames.F;
                        break;
                    case PdfFractionDisplay.Round:
                        this.cosNumberFormat[PdfNames.F] = PdfNames.R;
                        break;
                    case PdfFractionDisplay.Truncate:
                        this.cosNumberFormat[PdfNames.F] = PdfNames.T;
                        break;
                    // An undefined enum value falls through and leaves F unchanged, with no
                    // exception.
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Precision and Denominator both use the D key, so setting one replaces the other and both
        /// getters return the same number.
        /// </summary>
        public int Precision
        {
            get
            {
                return cosNumberFormat.HideIcon("/D", -1);
            }
            set
            {
                // Only multiples of 10 pass: 100 and 0 are accepted, and 15 throws. Because the C#
                // remainder keeps the sign, -10 also passes.
                if (value % 10 != 0)
                {
                    throw new ArgumentOutOfRangeException("Precision");
                }

                cosNumberFormat[PdfNames.D] = new PdfCosNumber(value);
            }
        }

        public int Denominator
        {
            get
            {
                return cosNumberFormat.HideIcon("/D", -1);
            }
            set
            {
                // Zero is the only rejected value; negative denominators are stored.
                if (value == 0)
                {
                    throw new ArgumentOutOfRangeException("Denominator");
                }

                cosNumberFormat[PdfNames.D] = new PdfCosNumber(value);
            }
        }

        public bool ReduceFraction
        {
            get
            {
                return cosNumberFormat.ProcessDirectory("/FD", false);
            }
            set
            {
                // Written as the shared PdfCosBoolean instances, so a false value is stored
                // explicitly rather than removed.
                cosNumberFormat[PdfNames.FD] = value ? PdfCosBoolean.True : PdfCosBoolean.False;
            }
        }

        public String ThousandsSeparator
        {
            get
            {
                return cosNumberFormat.JoinForm("/RT", null);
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

        public String DecimalSeparator
        {
            get
            {
                return cosNumberFormat.JoinForm("/RD", null);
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

        public String Prefix
        {
            get
            {
                return cosNumberFormat.JoinForm("/PS", null);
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

        public String Suffix
        {
            get
            {
                return cosNumberFormat.JoinForm("/SS", null);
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

        public bool DisplayMeasureUnitAsPrefix
        {
            get
            {
                // True only when O holds /P; any other stored value counts as suffix placement.
                return cosNumberFormat.JoinForm("/O", "/S") == "/P";
            }
            set
            {
                // Always writes /P or /S; the key is never removed.
                cosNumberFormat[PdfNames.O] = value ? PdfNames.P : PdfNames.S;
            }
        }
    }
}
