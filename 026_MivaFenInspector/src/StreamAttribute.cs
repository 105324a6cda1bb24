using System;

namespace MivaFen.Inspector
{
    /// <summary>
    /// One named asset of a rich media annotation (the items of TextFileSettings; as 002's
    /// PdfRichMediaAsset): a file specification whose embedded file holds the asset's data, named
    /// by the file name.
    /// </summary>
    public class StreamAttribute
    {
        private QueueQueue lineAvailable;

        /// <summary>
        /// A new asset: an empty file specification with an embedded file ready for the data.
        /// </summary>
        public StreamAttribute(string lineAvailable, byte[] managerInitialized)
        {
            this.lineAvailable = new QueueQueue();
            this.lineAvailable.AttachDrive = new ActivitySettings();
            this.lineAvailable.AttachDrive.RebuildAddin = new TextFileSite();
            SaveLine = lineAvailable;
            this.lineAvailable.AttachDrive.RebuildAddin.SaveLine = managerInitialized;
        }

        /// <summary>
        /// An asset read from the document; its name comes from the enclosing name tree.
        /// </summary>
        internal StreamAttribute(string lineAvailable, AddinHelper managerInitialized)
        {
            this.lineAvailable = new QueueQueue(managerInitialized);
            SaveLine = lineAvailable;
        }

        internal QueueQueue NavigateXmlFile
        {
            get
            {
                return lineAvailable;
            }
        }

        /// <summary>
        /// The asset's name; an empty name is refused, so every asset can be looked up by its name.
        /// </summary>
        public string SaveLine
        {
            get
            {
                return lineAvailable.RebuildAddin;
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    throw new ArgumentNullException("value");
                }
                lineAvailable.RebuildAddin = value;
            }
        }
    }
}
