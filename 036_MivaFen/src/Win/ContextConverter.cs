/*
 * Holds what was read for one leaf form field: its full name, its value as either one string or a
 * string array, and six flag numbers. ReferenceOptions.TestEmulator creates one per leaf field,
 * fills it and adds it to a ReferenceDictionary.
 */
namespace MivaFen.Win
{
    /// @cond NODOC

    class ContextConverter
    {
        internal ContextConverter()
        {
        }

        /// <summary>
        /// Full field name; for a nested field, TestEmulator builds it by joining each ancestor's
        /// name and the field's own name with a separator.
        /// </summary>
        internal string DeployAction 
        {
            get { return name;}
            set{ name = value;} 
        }
        string name;

        /// <summary>
        /// TestEmulator fills this only when the V entry is not an array; when V is an array,
        /// ClearEditor holds the values instead and this stays null.
        /// </summary>
        internal string TestEmulator
        {
            get { return value; }
            set { this.value = value; }
        }
        string value;

        internal string[] ClearEditor
        {
            get { return values; }
            set { values = value; }
        }
        string[] values;

        internal long JoinActivity{
            get { return fieldFlags; }
            set { fieldFlags = value; }}
        /// <summary>
        /// Each of the six flag fields starts at long.MaxValue, the same value TestEmulator passes
        /// alongside each key it reads.
        /// </summary>
        long fieldFlags = long.MaxValue;

        internal long BuildTextFile
        {
            get { return setFieldFlags; }
            set { setFieldFlags = value; }}
        long setFieldFlags = long.MaxValue;

        internal long JoinSelection
        {
            get { return clearFieldFlags; }
            set { clearFieldFlags = value; }}
        long clearFieldFlags = long.MaxValue;

        internal long OrderView
        {
            get { return annotationFlags; }
            set { annotationFlags = value; }}
        long annotationFlags = long.MaxValue;

        internal long QuoteNode
        {
            get { return setAnnotationFlags; }
            set { setAnnotationFlags = value; }}
        long setAnnotationFlags = long.MaxValue;

        internal long NavigateAspect
        {
            get { return clearAnnotationFlags; }
            set { clearAnnotationFlags = value; }}
        long clearAnnotationFlags = long.MaxValue;

        internal MivaFen.Core.Cos.PdfCosArray OrderImage
        {
            get { return items; }
            set { items = value; }
        }
        MivaFen.Core.Cos.PdfCosArray items;
    }

    /// @endcond
}
