/*
 * Holds one leaf field from FDF data, filled by CommandQueue.ReplaceGroup. It stores the field's
 * full name, either a single string value or an array of values, and six flag numbers. Every flag
 * starts at long.MaxValue, and ReplaceGroup passes the same value as the default for missing keys,
 * so MaxValue means the entry was absent from the file.
 */
using MivaFen.Core.Cos;

namespace MivaFen.Mono
{
    /// <summary>
    /// Holds the name, value and flags of a field read from FDF data.
    /// </summary>
    internal class TemplateScope
    {
        /// <summary>
        /// Fully qualified name built from parent names and the partial name.
        /// </summary>
        private string fieldName;
        /// <summary>
        /// Set only when V was not an array; otherwise it stays null.
        /// </summary>
        private string fieldValue;
        /// <summary>
        /// Set only when V was an array; otherwise it stays null.
        /// </summary>
        private string[] fieldValues;
        private PdfCosArray cosArray;
        /// <summary>
        /// long.MaxValue is the not-present marker for all six flag fields.
        /// </summary>
        private long fieldFlags = long.MaxValue;
        private long setFieldFlags = long.MaxValue;
        private long clearFieldFlags = long.MaxValue;
        private long annotationFlags = long.MaxValue;
        private long setAnnotationFlags = long.MaxValue;
        private long clearAnnotationFlags = long.MaxValue;

        internal TemplateScope()
        {

        }

        internal string UncheckNode
        {
            get
            {
                return fieldName;
            }
            set
            {
                fieldName = value;
            }
        }

        internal string DeleteNode
        {
            get
            {
                return fieldValue;
            }
            set
            {
                fieldValue = value;
            }
        }

        internal string[] CloneTextFile
        {
            get
            {
                return fieldValues;
            }
            set
            {
                fieldValues = value;
            }
        }

        /// <summary>
        /// Read from the Ff entry.
        /// </summary>
        internal long ReplaceGroup
        {
            get
            {
                return fieldFlags;
            }
            set
            {
                fieldFlags = value;
            }
        }

        /// <summary>
        /// Read from the SetFf entry.
        /// </summary>
        internal long ResolveActivity
        {
            get
            {
                return setFieldFlags;
            }
            set
            {
                setFieldFlags = value;
            }
        }

        /// <summary>
        /// Read from the ClrFf entry.
        /// </summary>
        internal long UncheckGroup
        {
            get
            {
                return clearFieldFlags;
            }
            set
            {
                clearFieldFlags = value;
            }
        }

        /// <summary>
        /// Read from the F entry.
        /// </summary>
        internal long FindPlugin
        {
            get
            {
                return annotationFlags;
            }
            set
            {
                annotationFlags = value;
            }
        }

        /// <summary>
        /// Read from the SetF entry.
        /// </summary>
        internal long DisableDevice
        {
            get
            {
                return setAnnotationFlags;
            }
            set
            {
                setAnnotationFlags = value;
            }
        }

        /// <summary>
        /// Read from the ClrF entry.
        /// </summary>
        internal long NavigateLine
        {
            get
            {
                return clearAnnotationFlags;
            }
            set
            {
                clearAnnotationFlags = value;
            }
        }

        internal PdfCosArray ExitActivity
        {
            get
            {
                return cosArray;
            }
            set
            {
                cosArray = value;
            }
        }
    }
}
