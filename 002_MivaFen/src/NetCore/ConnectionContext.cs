namespace MivaFen.NetCore
{
    using MivaFen.Core.Cos;

    /// <summary>
    /// Holds one terminal field read from form data. long.MaxValue in any flag field means the
    /// entry was not present.
    /// </summary>
    internal class ConnectionContext
    {
        string name;
        string value;
        /// <summary>
        /// For an array value, this is filled and UpdateFile is left unset.
        /// </summary>
        string[] values;
        PdfCosArray valueArray;
        long fieldFlags = long.MaxValue;
        long setFieldFlags = long.MaxValue;
        long clearFieldFlags = long.MaxValue;
        long annotationFlags = long.MaxValue;
        long setAnnotationFlags = long.MaxValue;
        long clearAnnotationFlags = long.MaxValue;
        
        internal ConnectionContext()
        {
        }

        internal string InsertRegistry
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

        internal string UpdateFile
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

        internal string[] ConnectTemplate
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

        internal long DetachCommand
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

        internal long DisposeView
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

        internal long ExitTreeNode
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

        internal long BatchBuildMemory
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

        internal long ConnectQueue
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

        internal long DisposeGroup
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

        internal PdfCosArray OrderDockingPane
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
