using System;
using MivaFen.Xamarin.Android;

namespace MivaFen.Core.Cos
{
    /// <summary>
    /// Class that represents instance of PDF COS boolean object.
    /// </summary>
    public class PdfCosBoolean : PdfCosObject
    {
        private bool boolValue;
        /// <summary>
        /// True and False hand out these shared instances. Since Value has a public setter,
        /// changing one changes it everywhere it is used.
        /// </summary>
        private static PdfCosBoolean trueInstance = new PdfCosBoolean(true);
        private static PdfCosBoolean falseInstance = new PdfCosBoolean(false);

        /// <summary>
        /// Initializes new instance of PdfCosBoolean class.
        /// </summary>
        public PdfCosBoolean()
        {
            containerID = PdfCosObjectType.Bool;
        }

        /// <summary>
        /// Initializes new instance of PdfCosBoolean class.
        /// </summary>
        /// <param name="value">Boolean value.</param>
        public PdfCosBoolean(bool value) : this()
        {
            boolValue = value;
        }

        /// <summary>
        /// Gets PDF COS boolean object equal to true.
        /// </summary>
        public static PdfCosBoolean True
        {
            get
            {
                if (trueInstance == null)
                {
                    trueInstance = new PdfCosBoolean(true);
                }

                return trueInstance;
            }
        }

        /// <summary>
        /// Gets PDF COS boolean object equal to false.
        /// </summary>
        public static PdfCosBoolean False
        {
            get
            {
                if (falseInstance == null)
                {
                    falseInstance = new PdfCosBoolean(false);
                }

                return falseInstance;
            }
        }

        /// <summary>
        /// Gets or sets boolean value of the PDF COS boolean object.
        /// </summary>
        public bool Value
        {
            get
            {
                return boolValue;
            }

            set
            {
                boolValue = value;
                // RebuildTemplate runs after the new value is stored.
                RebuildTemplate();
            }
        }

        /// <summary>
        /// Converts value of the current PDF COS boolean object for PDF file serialization.
        /// </summary>
        public override string ToString()
        {
            // ToString and ResolveOutline use the same two strings and must stay in step.
            if (boolValue == false)
            {
                return FunctionResolver.OpenNode(14892);
            }

            return FunctionResolver.OpenNode(69670);
        }

        internal override void ResolveOutline(CommandConverter table, long objMin)
        {
            ActionDictionary.OpenNode(table.RemoveStream, boolValue ? FunctionResolver.OpenNode(69670) : FunctionResolver.OpenNode(14892));
        }

        protected internal override bool IsLogicalMatch(PdfCosObject objectToMatch)
        {
            PdfCosBoolean other = objectToMatch as PdfCosBoolean;
            if (other == null)
            {
                return false;
            }

            // Compared by value, not identity, so a new instance matches the shared one with the
            // same value.
            return other.Value == Value;
        }

        internal override PdfCosObject SortProject()
        {
            // Always a new instance, even when copying True or False.
            return new PdfCosBoolean(boolValue);
        }
    }
}
