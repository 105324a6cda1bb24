/*
 * Holds one flattened form field as built by DomainDictionary.ChangeDialog: its full name, either
 * a single string value or a list of values, a kids array, and six long flag values. ChangeDialog
 * sets the string value or the list, never both, and does not assign ToggleSelection. Every flag
 * starts at long.MaxValue, the same default ChangeDialog passes when reading each flag key, so a
 * key absent from the source dictionary leaves that flag at long.MaxValue.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Wpf
{
    internal class ToolbarService
    {
        private string fieldName;
        private string fieldValue;
        private string[] fieldValues;
        private PdfCosArray kids;
        /// <summary>
        /// All six flags share the long.MaxValue starting value.
        /// </summary>
        private long fieldFlags = long.MaxValue;
        private long setFieldFlags = long.MaxValue;
        private long clearFieldFlags = long.MaxValue;
        private long annotationFlags = long.MaxValue;
        private long setAnnotationFlags = long.MaxValue;
        private long clearAnnotationFlags = long.MaxValue;

        internal string QuoteMethod
        {
            get { return fieldName; }
            set { fieldName = value; }
        }

        internal string AllocateProject
        {
            get { return this.fieldValue; }
            set { this.fieldValue = value; }
        }

        internal string[] ChangeDialog
        {
            get { return this.fieldValues; }
            set { this.fieldValues = value; }
        }

        internal long EditRegistry
        {
            get { return this.fieldFlags; }
            set { this.fieldFlags = value; }
        }

        internal long FormatRegistry
        {
            get { return this.setFieldFlags; }
            set { this.setFieldFlags = value; }
        }

        internal long EnablePath
        {
            get { return this.clearFieldFlags; }
            set { this.clearFieldFlags = value; }
        }

        internal long CloseActivity
        {
            get { return this.annotationFlags; }
            set { this.annotationFlags = value; }
        }

        internal long NavigateActivity
        {
            get { return this.setAnnotationFlags; }
            set { this.setAnnotationFlags = value; }
        }

        internal long PrintDeployment
        {
            get { return this.clearAnnotationFlags; }
            set { this.clearAnnotationFlags = value; }
        }

        internal PdfCosArray ToggleSelection
        {
            get { return this.kids; }
            set { this.kids = value; }
        }
    }
}
