/*
 * Holds a validated name string tagged as the Name type; every assignment, including the one from
 * the constructor, goes through the Value setter's checks before JoinMemory runs. Writing passes
 * the value through ImageSettings.DeleteAddin to NodeEditor, and matching, equality and hashing
 * all work on the stored string.
 */
using System;

namespace MivaFen.Core.Cos
{
    public class PdfCosName : PdfCosObject
    {
        protected string value;

        public PdfCosName()
        {
            queryPosition = PdfCosObjectType.Name;
        }

        public PdfCosName(string value)
            : this()
        {
            Value = value;
        }

        public string Value
        {
            get
            {
                return value;
            }
            set
            {
                // Null and empty both raise ArgumentNullException; a non-empty value without the
                // required prefix raises ArgumentException, and in both cases the old value stays.
                if (value == null || value.Length == 0)
                {
                    throw new ArgumentNullException(MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(137735));
                }
                if (!value.StartsWith(MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(131)))
                {
                    throw new ArgumentException(MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(622293));
                }
                this.value = value;
                JoinMemory();
            }
        }

        public override string ToString()
        {
            return value;
        }

        internal override void ExtractDockingPane(MivaFen.Xamarin.iOS.NodeInvoker nodeInitialized, long nextData)
        {
            MivaFen.Xamarin.iOS.NodeEditor.NavigateProcess(nodeInitialized.BatchBuildTreeNode, MivaFen.Xamarin.iOS.ImageSettings.DeleteAddin(value, true));
        }

        protected internal override bool IsLogicalMatch(PdfCosObject objectToMatch)
        {
            PdfCosName pdfCosName = objectToMatch as PdfCosName;
            if (pdfCosName == null)
            {
                return false;
            }
            return pdfCosName.Value == Value;
        }

        /// <summary>
        /// Builds a fresh PdfCosName, so the copy is validated again and a subclass such as
        /// SymbolProvider comes back as a plain PdfCosName.
        /// </summary>
        internal override PdfCosObject DisconnectSolution()
        {
            return new PdfCosName(value);
        }

        public override bool Equals(object obj)
        {
            PdfCosName pdfCosName = obj as PdfCosName;
            if (pdfCosName == null)
                return false;
            return value.CompareTo(pdfCosName.Value) == 0;
        }

        /// <summary>
        /// Hashes the stored string, so instances holding the same text land in the same bucket.
        /// </summary>
        public override int GetHashCode()
        {
            return value.GetHashCode();
        }
    }
}
