/*
 * Wraps another Cos object so it can be written out as its own numbered object through the Addin
 * save methods. A save context identifies itself through PluginSettings.FormatBookmark. The
 * wrapper keeps separate last-seen values for number assignment, ProcessObject and writing, so
 * each of them acts once per distinct value. A number must be assigned before AddControl runs,
 * because writing files the output offset under that number.
 */
using System.ComponentModel;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Security;

namespace MivaFen.Win
{
    internal class OutlineList : PdfCosObject, Addin
    {
        private PdfCosObject generator;
        /// <summary>
        /// Assigned object number.
        /// </summary>
        private long parentCaption = 0;
        private long handlerEnabled = 0;
        /// <summary>
        /// FormatBookmark value at the last number assignment.
        /// </summary>
        private int urlInitialized = 0;
        /// <summary>
        /// FormatBookmark value at the last write.
        /// </summary>
        private int colorDisposed = 0;
        /// <summary>
        /// FormatBookmark value at the last ProcessObject call.
        /// </summary>
        private int dataInitialized = 0;

        internal OutlineList(PdfCosObject versionAvailable)
        {
            base.windowEnabled = PdfCosObjectType.CosContainer;
            this.generator = versionAvailable;
        }

        internal PdfCosObject FindWindow
        {
            get { return this.generator; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public long Number
        {
            get { return this.ToggleTemplate; }
            // Writes are ignored; the number changes only through ToggleTemplate or the assignment
            // methods.
            set { }
        }

        internal long ToggleTemplate
        {
            get { return this.parentCaption; }
            set { this.parentCaption = value; }
        }

        internal long CheckForm
        {
            get { return this.handlerEnabled; }
            set { this.handlerEnabled = value; }
        }

        /// <summary>
        /// Takes generator as this object's number the first time a FormatBookmark value is seen
        /// and returns the next free number; a repeat with the same value returns generator
        /// unchanged. Example: value 3 and generator 10 give number 10 and return 11.
        /// </summary>
        internal long OrderTemplate(PluginSettings versionAvailable, long generator)
        {
            if (versionAvailable.FormatBookmark != this.urlInitialized)
            {
                this.urlInitialized = versionAvailable.FormatBookmark;
                this.parentCaption = generator;
                generator++;
            }

            return generator;
        }

        public bool ProcessObject(object saveContext)
        {
            PluginSettings versionAvailable = saveContext as PluginSettings;

            // True only on the first call for each FormatBookmark value.
            bool generator = !(this.dataInitialized == versionAvailable.FormatBookmark);

            this.dataInitialized = versionAvailable.FormatBookmark;

            return generator;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public long AssignObjectNumber(object saveContext, long objectNumber)
        {
            return this.OrderTemplate(saveContext as PluginSettings, objectNumber);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public long AssignObjectNumberNoCheck(object saveContext, long objectNumber)
        {
            // Unlike OrderTemplate, this always takes the number and advances it, though it still
            // records the value.
            this.urlInitialized = (saveContext as PluginSettings).FormatBookmark;
            this.parentCaption = objectNumber;

            return ++objectNumber;
        }

        internal override void AddControl(PluginSettings versionAvailable, long generator)
        {
            // Writes once per FormatBookmark value: it files the output offset under this number,
            // writes the header, the PdfCosObject.lastMessage bytes, the inner object and then the
            // lastPropStore bytes.
            if (versionAvailable.FormatBookmark != this.colorDisposed)
            {
                this.colorDisposed = versionAvailable.FormatBookmark;

                versionAvailable.TestEmulator[this.parentCaption] = versionAvailable.SaveNode.Position;

                CommandInvoker.IncreaseXmlFile(versionAvailable.SaveNode, new long[] { this.parentCaption });

                versionAvailable.SaveNode.Write(PdfCosObject.lastMessage, 0, PdfCosObject.uriCollection);

                this.FindWindow.AddControl(versionAvailable, this.parentCaption);

                versionAvailable.SaveNode.Write(PdfCosObject.lastPropStore, 0, PdfCosObject.addressList);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Write(object saveContext, long objectNumber)
        {
            this.AddControl(saveContext as PluginSettings, objectNumber);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void WriteNoCheck(object saveContext, long objectNumber)
        {
            this.AddControl(saveContext as PluginSettings, objectNumber);
        }
    }
}
