/*
 * Pairs optional colour components with an optional DriveLoader for the SetFillColorN operator
 * type. ProcessControl writes the components if present, then the DriveLoader's AddMethod value
 * followed by a space if present. It calls the base class last in every case, so either part or
 * both may be absent from the output.
 */
using System.IO;
using MivaFen.Graphics.Operators;

namespace MivaFen.Inspector
{
    public class ClientProvider : PartitionInfo
    {
        private double[] variableAvailable;
        private DriveLoader currentUrl;

        public ClientProvider()
            : base(PdfContentStreamOperatorType.SetFillColorN)
        {
        }

        public ClientProvider(double[] lineAvailable, DriveLoader managerInitialized)
            : base(PdfContentStreamOperatorType.SetFillColorN)
        {
            this.variableAvailable = lineAvailable;
            this.currentUrl = managerInitialized;
        }

        public double[] SaveMenu
        {
            get
            {
                return this.variableAvailable;
            }
            set
            {
                this.variableAvailable = value;
            }
        }

        public DriveLoader AllocateBookmark
        {
            get
            {
                return this.currentUrl;
            }
            set
            {
                this.currentUrl = value;
            }
        }

        internal override void ProcessControl(Stream lineAvailable)
        {
            // Unlike BuilderCollection, a null array is allowed here and is simply skipped.
            if (variableAvailable != null)
            {
                BookmarkLoader.SaveLine(lineAvailable, variableAvailable);
            }

            if (currentUrl != null)
            {
                BookmarkLoader.NavigateXmlFile(lineAvailable, currentUrl.AddMethod);
                // Byte 32 is an ASCII space that separates the value written by NavigateXmlFile
                // from whatever the base class writes next.
                lineAvailable.WriteByte(32);
            }

            base.ProcessControl(lineAvailable);
        }
    }
}
