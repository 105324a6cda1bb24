/*
 * Holds the state for one numbered entry. The number, source stream and enabled flag are fixed at
 * construction, and the security handler is set there too but can be replaced later. A formatter,
 * an array of offsets and a start offset are assigned afterwards through the properties. Most
 * members are plain get/set wrappers over these fields.
 */
using System.IO;
using MivaFen.Core.Security;
using MivaFen.Standards;

namespace MivaFen.Xamarin.Android
{
    internal class BuilderInfo
    {
        private PdfStandardFormatter formatter;
        private int number;
        private Stream stream;
        private PdfSecurityHandler securityHandler;
        /// <summary>
        /// Null until assigned through FormatAssembly; DeleteEditor replaces it with a resized
        /// copy.
        /// </summary>
        private long[] offsets;
        private long startOffset;
        private bool enabled;

        internal BuilderInfo(int number, System.IO.Stream stream, PdfSecurityHandler securityHandler, bool enabled)
        {
            this.number = number;
            this.stream = stream;
            this.enabled = enabled;
            this.securityHandler = securityHandler;
        }

        internal PdfStandardFormatter Replace
        {
            get { return this.formatter; }
            set { this.formatter = value; }
        }

        internal int CloneDockingPane
        {
            get { return this.number; }
        }

        internal Stream AttachControl
        {
            get { return this.stream; }
        }

        internal PdfSecurityHandler ShowControl
        {
            get { return this.securityHandler; }
            set { this.securityHandler = value; }
        }

        internal long[] FormatAssembly
        {
            get { return this.offsets; }
            set { this.offsets = value; }
        }

        internal long ReduceTreeNode
        {
            get { return this.startOffset; }
            set { this.startOffset = value; }
        }

        internal bool FreeXmlFile
        {
            get { return this.enabled; }
        }

        internal void DeleteEditor(long lastIndex)
        {
            // Keeps entries 0 through lastIndex, so lastIndex 4 leaves five entries, dropping
            // later ones or padding with zeros; a null array is replaced by a new one of that
            // size.
            System.Array.Resize(ref this.offsets, (int)(lastIndex + 1));
        }
    }
}
