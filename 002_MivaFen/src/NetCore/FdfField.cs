/*
 * Holds one FDF field as read by FdfDocument.ReadFields: its dotted full name, a single string
 * value or an array of values, and six flag numbers. Every flag starts at long.MaxValue, which is
 * also the value the reader stores when a key is missing, so a flag that was never read and one
 * that was absent look the same.
 */
namespace MivaFen.NetCore
{
    using MivaFen.Core.Cos;

    internal class FdfField
    {
        /// <summary>
        /// The full name, made by joining the ancestors' /T strings with dots.
        /// </summary>
        string name;
        string value;
        /// <summary>
        /// For an array value, this is filled and Value is left unset.
        /// </summary>
        string[] values;
        /// <summary>
        /// Kept apart from Values; FdfDocument.ReadFields does not set it.
        /// </summary>
        PdfCosArray valueArray;
        /// <summary>
        /// Read from /Ff; it stays long.MaxValue until assigned.
        /// </summary>
        long fieldFlags = long.MaxValue;
        /// <summary>
        /// Read from /SetFf and /ClrFf; both keep the long.MaxValue default when the key is
        /// missing.
        /// </summary>
        long setFieldFlags = long.MaxValue;
        long clearFieldFlags = long.MaxValue;
        /// <summary>
        /// The annotation flags come from /F, /SetF and /ClrF, with the same long.MaxValue default.
        /// </summary>
        long annotationFlags = long.MaxValue;
        long setAnnotationFlags = long.MaxValue;
        long clearAnnotationFlags = long.MaxValue;
        
        internal FdfField()
        {
        }

        internal string Name
        {
            get
            {
                return this.name;
            }

            set
            {
                this.name = value;
            }
        }

        internal string Value
        {
            get
            {
                return this.value;
            }

            set
            {
                this.value = value;
            }
        }

        /// <summary>
        /// Stays null when /V was not an array; in that case Value holds the string instead.
        /// </summary>
        internal string[] Values
        {
            get
            {
                return this.values;
            }

            set
            {
                this.values = value;
            }
        }

        internal long FieldFlags
        {
            get
            {
                return this.fieldFlags;
            }

            set
            {
                this.fieldFlags = value;
            }
        }

        internal long SetFieldFlags
        {
            get
            {
                return this.setFieldFlags;
            }

            set
            {
                this.setFieldFlags = value;
            }
        }

        internal long ClearFieldFlags
        {
            get
            {
                return this.clearFieldFlags;
            }

            set
            {
                this.clearFieldFlags = value;
            }
        }

        internal long AnnotationFlags
        {
            get
            {
                return this.annotationFlags;
            }

            set
            {
                this.annotationFlags = value;
            }
        }

        internal long SetAnnotationFlags
        {
            get
            {
                return this.setAnnotationFlags;
            }

            set
            {
                this.setAnnotationFlags = value;
            }
        }

        internal long ClearAnnotationFlags
        {
            get
            {
                return this.clearAnnotationFlags;
            }

            set
            {
                this.clearAnnotationFlags = value;
            }
        }

        internal PdfCosArray ValueArray
        {
            get
            {
                return this.valueArray;
            }

            set
            {
                this.valueArray = value;
            }
        }
    }
}
