/*
 * Holds a double tagged as the Number type. Writing passes it to NodeEditor.DisconnectForm as a
 * one-element array, ToString formats it with the invariant culture, and matching, equality and
 * hashing all use the raw double.
 */
using System.Globalization;

namespace MivaFen.Core.Cos
{
    public class PdfCosNumber : PdfCosObject
    {
        protected double value;

        public PdfCosNumber()
        {
            queryPosition = PdfCosObjectType.Number;
        }

        public PdfCosNumber(double value)
            : this()
        {
            // Assigns the field directly, so construction skips the JoinMemory call that the Value
            // setter makes.
            this.value = value;
        }

        public double Value
        {
            get
            {
                return value;
            }
            set
            {
                this.value = value;
                JoinMemory();
            }
        }

        public override string ToString()
        {
            // The invariant culture keeps the output independent of the current locale, e.g. a '.'
            // decimal separator even when the current culture uses ','.
            return value.ToString(MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(622350), CultureInfo.InvariantCulture);
        }
        
        internal override void ExtractDockingPane(MivaFen.Xamarin.iOS.NodeInvoker nodeInitialized, long nextData) {
            MivaFen.Xamarin.iOS.NodeEditor.DisconnectForm(nodeInitialized.BatchBuildTreeNode, new double[] { value });
        }

        protected internal override bool IsLogicalMatch(PdfCosObject objectToMatch)
        {
            PdfCosNumber pdfCosNumber = objectToMatch as PdfCosNumber;
            if (pdfCosNumber == null)
            {
                return false;
            }
            // Exact double ==, so 0.1 + 0.2 does not match 0.3, and NaN matches nothing, not even
            // itself.
            return pdfCosNumber.Value == Value;
        }

        internal override PdfCosObject DisconnectSolution()
        {
            return new PdfCosNumber(value);
        }

        public override bool Equals(object obj)
        {
            PdfCosNumber pdfCosNumber = obj as PdfCosNumber;
            if (pdfCosNumber == null)
                return false;
            return value == pdfCosNumber.Value;
        }

        public override int GetHashCode()
        {
            return value.GetHashCode();
        }
    }
}
