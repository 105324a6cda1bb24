/*
 * Models a number format dictionary for displaying measurements, mapping each property onto one
 * key: unit label, conversion factor, fraction style, precision or denominator, separators,
 * prefix, suffix and unit position. The public constructor builds its own dictionary tagged with
 * the NumberFormat type. The internal constructor instead wraps a dictionary supplied by the
 * caller, and OpenNode returns that same object. Getters pass the key name and a second value to
 * dictionary helpers, and setters replace the entry under the matching name.
 */
using System;
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Spatial
{
    public class PdfNumberFormat
    {
        private PdfCosDictionary versionCache;

        public PdfNumberFormat()
        {
            // Type is set only here; a wrapped dictionary keeps whatever Type entry it already
            // has.
            versionCache = new PdfCosDictionaryContainer();
            versionCache[PdfNames.Type] = PdfNames.NumberFormat;
        }

        internal PdfNumberFormat(PdfCosDictionary versionCache)
        {
            this.versionCache = versionCache;
        }

        internal PdfCosDictionary OpenNode
        {
            get { return versionCache; }
        }

        public string MeasureUnit
        {
            get { return versionCache.NavigateControl("U", null); }
            set
            {
                // Unlike the other string setters, null is rejected here instead of being assigned
                // to the entry.
                if (value == null)
                {
                    throw new ArgumentNullException("MeasureUnit");
                }
                versionCache[PdfNames.U] = new PdfCosString(value);
            }
        }

        public double ConversionFactor
        {
            get { return versionCache.ListRegistry("C", 0.0); }
            set { versionCache[PdfNames.C] = new PdfCosNumber(value); }
        }

        public PdfFractionDisplay FractionDisplay
        {
            get
            {
                PdfFractionDisplay result = PdfFractionDisplay.Decimal;
                // Any stored value other than F, R or T yields Decimal, including D and unknown
                // letters.
                string text = versionCache.NavigateControl("F", "D");
                if (text == "F")
                {
                    result = PdfFractionDisplay.Fraction;
                }
                else if (text == "R")
                {
                    result = PdfFractionDisplay.Round;
                }
                else if (text == "T")
                {
                    result = PdfFractionDisplay.Truncate;
                }
                return result;
            }
            set
            {
                switch (value)
                {
                    // Enum values outside the four listed cases return without touching the F
                    // entry.
                    default:
                        return;
                    case PdfFractionDisplay.Decimal:
                        versionCache[PdfNames.F] = PdfNames.D;
                        return;
                    case PdfFractionDisplay.Fraction:
                        versionCache[PdfNames.F] = PdfNames.F;
                        return;
                    case PdfFractionDisplay.Round:
                        versionCache[PdfNames.F] = PdfNames.R;
                        return;
                    case PdfFractionDisplay.Truncate:
                        versionCache[PdfNames.F] = PdfNames.T;
                        return;
                }
            }
        }

        public int Precision
        {
            // Precision and Denominator read and write the same D entry, so setting one changes
            // what the other returns.
            get { return versionCache.PublishPartition("D", -1); }
            set
            {
                // Only multiples of ten pass, including zero and negatives: 100 and -20 are
                // stored, 25 throws.
                if (value % 10 != 0)
                {
                    throw new ArgumentOutOfRangeException("Precision");
                }
                versionCache[PdfNames.D] = new PdfCosNumber(value);
            }
        }

        public int Denominator
        {
            get { return versionCache.PublishPartition("D", -1); }
            set
            {
                // Zero is the only value rejected here; negatives pass.
                if (value == 0)
                {
                    throw new ArgumentOutOfRangeException("Denominator");
                }
                versionCache[PdfNames.D] = new PdfCosNumber(value);
            }
        }

        public bool ReduceFraction
        {
            get { return versionCache.FindForm("FD", false); }
            set
            {
                versionCache[PdfNames.FD] = ((!value) ? PdfCosBoolean.False : PdfCosBoolean.True);
            }
        }

        public string ThousandsSeparator
        {
            get { return versionCache.NavigateControl("RT", null); }
            set
            {
                // Null is assigned to RT as null rather than as an empty string, so clearing and
                // setting an empty separator write different values.
                if (value != null)
                {
                    versionCache[PdfNames.RT] = new PdfCosString(value);
                }
                else
                {
                    versionCache[PdfNames.RT] = null;
                }
            }
        }

        public string DecimalSeparator
        {
            get { return versionCache.NavigateControl("RD", null); }
            set
            {
                if (value != null)
                {
                    versionCache[PdfNames.RD] = new PdfCosString(value);
                }
                else
                {
                    versionCache[PdfNames.RD] = null;
                }
            }
        }

        public string Prefix
        {
            get { return versionCache.NavigateControl("PS", null); }
            set
            {
                if (value != null)
                {
                    versionCache[PdfNames.PS] = new PdfCosString(value);
                }
                else
                {
                    versionCache[PdfNames.PS] = null;
                }
            }
        }

        public string Suffix
        {
            get { return versionCache.NavigateControl("SS", null); }
            set
            {
                if (value != null)
                {
                    versionCache[PdfNames.SS] = new PdfCosString(value);
                }
                else
                {
                    versionCache[PdfNames.SS] = null;
                }
            }
        }

        public bool DisplayMeasureUnitAsPrefix
        {
            // True only when O holds exactly "P"; "S" or any other value reads as false, and the
            // setter writes only P or S.
            get { return versionCache.NavigateControl("O", "S") == "P"; }
            set
            {
                versionCache[PdfNames.O] = ((!value) ? PdfNames.S : PdfNames.P);
            }
        }
    }
}
