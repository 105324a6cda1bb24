/*
 * Wraps a number-format dictionary and maps each property to one entry. Getters read through
 * lookup helpers that take a second argument, and setters write typed COS objects, assigning null
 * to clear optional strings. Precision and Denominator share the D entry, so writing one changes
 * what the other returns.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Mono;

namespace MivaFen.Spatial
{
    public class PdfNumberFormat
    {
        private PdfCosDictionary cosNumberFormat;

        public PdfNumberFormat() {
            cosNumberFormat = new PdfCosDictionaryContainer();
            cosNumberFormat[PdfNames.Type] = PdfNames.NumberFormat;
        }

        /// <summary>
        /// Wraps the parsed dictionary as it is; no Type is added.
        /// </summary>
        internal PdfNumberFormat(PdfCosDictionary dictionary) {
            this.cosNumberFormat = dictionary;
        }

        internal PdfCosDictionary CloneDirectory {
            get { return cosNumberFormat; }
        }

        /// <summary>
        /// The getter passes null as its second argument, but the setter refuses null.
        /// </summary>
        public string MeasureUnit {
            get { return cosNumberFormat.ViewCommand(ClientSettings.CloneDirectory(24053), null); }
            set {
                if (value == null) {
                    throw new ArgumentNullException(ClientSettings.CloneDirectory(24058));
                }
                cosNumberFormat[PdfNames.U] = new PdfCosString(value);
            }
        }

        public double ConversionFactor {
            get { return cosNumberFormat.ToggleAssembly(ClientSettings.CloneDirectory(12792), 0); }
            set { cosNumberFormat[PdfNames.C] = new PdfCosNumber(value); }
        }

        public PdfFractionDisplay FractionDisplay {
            get {
                PdfFractionDisplay display = PdfFractionDisplay.Decimal;
                // A stored value that matches none of the three compared strings yields Decimal.
                string format = cosNumberFormat.ViewCommand(ClientSettings.CloneDirectory(463), ClientSettings.CloneDirectory(24081));
                if (format == ClientSettings.CloneDirectory(463)) display = PdfFractionDisplay.Fraction;
                else if (format == ClientSettings.CloneDirectory(13133)) display = PdfFractionDisplay.Round;
                else if (format == ClientSettings.CloneDirectory(24086)) display = PdfFractionDisplay.Truncate;
                return display;
            }
            set {
                // A value outside the four named cases writes nothing and leaves the old F entry
                // in place.
                switch (value) {
                    case PdfFractionDisplay.Decimal: cosNumberFormat[PdfNames.F] = PdfNames.D; break;
                    case PdfFractionDisplay.Fraction: cosNumberFormat[PdfNames.F] = PdfNames.F; break;
                    case PdfFractionDisplay.Round: cosNumberFormat[PdfNames.F] = PdfNames.R; break;
                    case PdfFractionDisplay.Truncate: cosNumberFormat[PdfNames.F] = PdfNames.T; break;
                }
            }
        }

        public int Precision {
            get { return cosNumberFormat.ChangeConnection(ClientSettings.CloneDirectory(24081), -1); }
            set {
                // Only multiples of 10 pass: 100 and 0 are accepted, and 15 throws. Negative
                // multiples such as -10 also pass, because their remainder is 0.
                if (value % 10 != 0) {
                    throw new ArgumentOutOfRangeException(ClientSettings.CloneDirectory(24091));
                }
                cosNumberFormat[PdfNames.D] = new PdfCosNumber(value);
            }
        }

        public int Denominator {
            get { return cosNumberFormat.ChangeConnection(ClientSettings.CloneDirectory(24081), -1); }
            set {
                // Only zero is rejected; negative denominators are written as given.
                if (value == 0) {
                    throw new ArgumentOutOfRangeException(ClientSettings.CloneDirectory(24110));
                }
                cosNumberFormat[PdfNames.D] = new PdfCosNumber(value);
            }
        }

        public bool ReduceFraction {
            get { return cosNumberFormat.ViewDomain(ClientSettings.CloneDirectory(24133), false); }
            set { cosNumberFormat[PdfNames.FD] = value ? PdfCosBoolean.True : PdfCosBoolean.False; }
        }

        public string ThousandsSeparator {
            get { return cosNumberFormat.ViewCommand(ClientSettings.CloneDirectory(24140), null); }
            set {
                // Null assigns null to RT; any other string replaces it. DecimalSeparator, Prefix
                // and Suffix follow the same pattern with RD, PS and SS.
                if (value != null) cosNumberFormat[PdfNames.RT] = new PdfCosString(value);
                else cosNumberFormat[PdfNames.RT] = null;
            }
        }

        public string DecimalSeparator {
            get { return cosNumberFormat.ViewCommand(ClientSettings.CloneDirectory(24147), null); }
            set {
                if (value != null) cosNumberFormat[PdfNames.RD] = new PdfCosString(value);
                else cosNumberFormat[PdfNames.RD] = null;
            }
        }

        public string Prefix {
            get { return cosNumberFormat.ViewCommand(ClientSettings.CloneDirectory(18834), null); }
            set {
                if (value != null) cosNumberFormat[PdfNames.PS] = new PdfCosString(value);
                else cosNumberFormat[PdfNames.PS] = null;
            }
        }

        public string Suffix {
            get { return cosNumberFormat.ViewCommand(ClientSettings.CloneDirectory(24154), null); }
            set {
                if (value != null) cosNumberFormat[PdfNames.SS] = new PdfCosString(value);
                else cosNumberFormat[PdfNames.SS] = null;
            }
        }

        public bool DisplayMeasureUnitAsPrefix {
            // True only when the looked-up entry reads back as "P", so null gives false. The
            // setter writes the name P or S under O.
            get { return cosNumberFormat.ViewCommand(ClientSettings.CloneDirectory(12787), null) == "P"; }
            set { cosNumberFormat[PdfNames.O] = value ? PdfNames.P : PdfNames.S; }
        }
    }
}
