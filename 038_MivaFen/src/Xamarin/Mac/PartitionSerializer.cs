/*
 * Wraps a PDF dictionary container that the constructor fills with S set to MCD and a P dictionary
 * holding TF "en-US". Its properties read and write entries of whichever container is current. The
 * container and the device manager are the only state.
 */
namespace MivaFen.Xamarin.Mac
{
    using MivaFen.Core;
    using MivaFen.Core.Cos;

    class PartitionSerializer
    {
        PdfCosDictionaryContainer container;
        DeviceManager deviceManager;

        internal PartitionSerializer()
        {
            container = new PdfCosDictionaryContainer();
            container[PdfNames.S] = PdfNames.MCD;
            PdfCosDictionary properties = new PdfCosDictionary();
            properties[PdfNames.TF] = new PdfCosString("en-US");
            container[PdfNames.P] = properties;
        }

        /// <summary>
        /// Assigning a new container does not copy D into it; only the RemoveEditor setter writes
        /// D.
        /// </summary>
        internal PdfCosDictionaryContainer OpenDrive
        {
            get
            {
                return container;
            }
            set
            {
                container = value;
            }
        }

        internal string PrintBookmark
        {
            get
            {
                return container.ListMemory("ListPaper", "");
            }
            set
            {
                container[PdfNames.N] = new PdfCosString(value);
            }
        }

        public string RebuildRegistry
        {
            get
            {
                return container.ListMemory("RebuildProvider", "");
            }
            set
            {
                container[PdfNames.CT] = new PdfCosString(value);
            }
        }

        /// <summary>
        /// Keeps D in step with the stored manager: a non-null manager stores its OpenDrive value
        /// and null stores null.
        /// </summary>
        internal DeviceManager RemoveEditor
        {
            get
            {
                return deviceManager;
            }
            set
            {
                deviceManager = value;
                if (deviceManager != null)
                {
                    container[PdfNames.D] = deviceManager.OpenDrive;
                }
                else
                {
                    container[PdfNames.D] = null;
                }
            }
        }
    }
}
